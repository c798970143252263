/*
 * Receives the OCX's _DFileHEvents callbacks and forwards each one, with its arguments as given,
 * to the owning FILEHANDLER, which raises them as its own events.
 */
using System;
using PrimaryInterOp.FileHandler2;

namespace BelneVel.Navigator
{
	public class AxEventMulticaster : BelneVel.AxWrapper.AxEventMulticasterBase, _DFileHEvents
	{
		/// <summary>
		/// FILEHANDLER.CreateSink creates this sink with itself as parent and connects it to the
		/// OCX's event connection point.
		/// </summary>
		public AxEventMulticaster(FILEHANDLER parent)
			: base(parent)
		{
		}

		#region _DFileHEvents Members

		public virtual void EditFile(string fileName, short editMode)
		{
                ((FILEHANDLER)parent).OnEditFile(fileName, editMode);
		}

		/// <summary>
		/// bCancel is passed by ref so that a cancel set by RaiseDoMP's handlers reaches the OCX.
		/// </summary>
		public virtual void DoMP(short nProcID, ref string strParaList, ref Object astrItemNames, ref bool bCancel)
		{
                ((FILEHANDLER)parent).RaiseDoMP(nProcID, ref strParaList, ref astrItemNames, ref bCancel);
		}

		public virtual void AfterMP(short nProcID, ref string strParaList, ref Object astrItemNames, bool bOK)
		{
                ((FILEHANDLER)parent).RaiseAfterMP(nProcID, ref strParaList, ref astrItemNames, bOK);
		}

		public virtual void UserFunction(int nIndex, string strParam)
		{
                ((FILEHANDLER)parent).RaiseUserFunction(nIndex, strParam);
		}

		#endregion
	}
}
