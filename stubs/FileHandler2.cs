// Stand-in for the FileHandler2 ActiveX control and its interop assembly (PrimaryInterOp.FileHandler2), which can't be had here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BelneVel.AxWrapper;

namespace PrimaryInterOp.FileHandler2
{
	public interface _DFileH
	{
		void InitOCX();

		void ExitOCX();

		void RefreshConfig();

		void NewConDB();

		void NewLanguage();

		short ModulProc(short nProcID, string strParaList);

		void IncParam(short nIndex, bool bPlus, short nStep);

		string GetSelection(bool bRecursive, bool bExploded);

		short LogLevel { get; set; }

		uint BackColor { get; set; }

		short UserMode { get; set; }

		short TreeRatio { get; set; }

		int DefaultWidth { get; }
	}

	public interface _DFileHEvents
	{
		void EditFile(string fileName, short editMode);

		void DoMP(short nProcID, ref string strParaList, ref Object astrItemNames, ref bool bCancel);

		void AfterMP(short nProcID, ref string strParaList, ref Object astrItemNames, bool bOK);

		void UserFunction(int nIndex, string strParam);
	}

	[Guid("7ce56883-f227-11d0-ae3c-0060c80100e5")]
	public class FileH : _DFileH
	{
		private readonly AxWrapperBase site;

		public FileH(AxWrapperBase site)
		{
			this.site = site;
		}

		public List<string> Calls { get; } = new List<string>();

		public string[] Selection { get; set; } = new string[0];

		public _DFileHEvents Events
		{
			get { return (_DFileHEvents)site.EventSink; }
		}

		public short LogLevel { get; set; }

		public uint BackColor { get; set; }

		public short UserMode { get; set; }

		public short TreeRatio { get; set; }

		public int DefaultWidth
		{
			get { return 640; }
		}

		public void InitOCX()
		{
			Calls.Add("InitOCX");
		}

		public void ExitOCX()
		{
			Calls.Add("ExitOCX");
		}

		public void RefreshConfig()
		{
			Calls.Add("RefreshConfig");
		}

		public void NewConDB()
		{
			Calls.Add("NewConDB");
		}

		public void NewLanguage()
		{
			Calls.Add("NewLanguage");
		}

		public void IncParam(short nIndex, bool bPlus, short nStep)
		{
			Calls.Add("IncParam " + nIndex + " " + bPlus + " " + nStep);
		}

		public short ModulProc(short nProcID, string strParaList)
		{
			Calls.Add("ModulProc " + nProcID + " " + strParaList);
			object itemNames = Selection;
			bool cancel = false;
			Events.DoMP(nProcID, ref strParaList, ref itemNames, ref cancel);
			if (cancel)
			{
				return 0;
			}
			Events.AfterMP(nProcID, ref strParaList, ref itemNames, true);
			return 1;
		}

		public string GetSelection(bool bRecursive, bool bExploded)
		{
			return string.Join(";", Selection);
		}
	}
}
