// Stand-in for the HMI's ActiveX wrapper base (BelneVel.AxWrapper): a plain Control in place of AxHost, which Mono does not implement.
using System;
using System.Windows.Forms;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Commands;

namespace BelneVel.AxWrapper
{
	[Flags]
	public enum DispMode
	{
	}

	public enum CmdBarMode
	{
		TrackFile
	}

	public abstract class AxEventMulticasterBase
	{
		protected AxWrapperBase parent;

		protected AxEventMulticasterBase(AxWrapperBase parent)
		{
			this.parent = parent;
			parent.EventSink = this;
		}
	}

	public abstract class AxWrapperBase : Control
	{
		private readonly Guid clsid;

		private object ocx;

		private string softKeyBar;

		private MenuBarIdentifyer menuBar;

		protected KrcModel krcModel;

		protected AxHost.ConnectionPointCookie cookie;

		protected AxWrapperBase(string clsid, DispMode displayState, CmdBarMode commandBarMode)
		{
			this.clsid = new Guid(clsid);
		}

		public object EventSink { get; internal set; }

		public object GetOcx()
		{
			if (ocx == null)
			{
				Type type = Array.Find(typeof(AxWrapperBase).Assembly.GetTypes(), t => t.GUID == clsid);
				ocx = Activator.CreateInstance(type, this);
			}
			return ocx;
		}

		public void Connect(KrcModel model)
		{
			krcModel = model;
			AttachInterfaces();
			CreateSink();
			_InitOCX();
			OnConnection();
		}

		public void Disconnect()
		{
			OnDisconnection();
			DetachSink();
		}

		public virtual void Show(object[] parameter)
		{
			Show();
		}

		protected virtual void OnConnection()
		{
		}

		protected virtual void OnDisconnection()
		{
		}

		protected abstract void AttachInterfaces();

		protected abstract void CreateSink();

		protected abstract void DetachSink();

		protected abstract void _InitOCX();

		protected abstract void _ExitOCX();

		protected abstract short _ModulProc(short procID, string parameterList);

		protected abstract void _IncParam(short nIndex, bool bPlus, short nStep);

		protected abstract void _NewConDB();

		protected abstract void _NewLanguage();

		protected abstract short _LogLevel { get; set; }

		protected abstract uint _BackColor { get; set; }

		protected abstract short _UserMode { get; set; }

		protected abstract int _DefaultWidth { get; }

		public void ExitOCX() { _ExitOCX(); }

		public short ModulProc(short procID, string parameterList) { return _ModulProc(procID, parameterList); }

		public void IncParam(short nIndex, bool bPlus, short nStep) { _IncParam(nIndex, bPlus, nStep); }

		public void NewConDB() { _NewConDB(); }

		public void NewLanguage() { _NewLanguage(); }

		public short LogLevel { get { return _LogLevel; } set { _LogLevel = value; } }

		public uint OcxBackColor { get { return _BackColor; } set { _BackColor = value; } }

		public short UserMode { get { return _UserMode; } set { _UserMode = value; } }

		public int DefaultWidth { get { return _DefaultWidth; } }

		public string SoftKeyBar
		{
			get { return softKeyBar; }
			set { SetSoftKeyBar(value); }
		}

		protected virtual void SetSoftKeyBar(string name)
		{
			softKeyBar = name;
		}

		public MenuBarIdentifyer MenuBar
		{
			get { return GetMenuBarIntern(); }
		}

		protected virtual MenuBarIdentifyer GetMenuBarIntern()
		{
			return menuBar;
		}

		protected void SetMenuBar(MenuBarIdentifyer menuBar)
		{
			this.menuBar = menuBar;
		}
	}
}
