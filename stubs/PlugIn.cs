// Stand-in for the HMI's plug-in contracts (BelneVel.PlugIn), which the HMI that loads the plug-in hands in.
using System;

namespace BelneVel.PlugIn
{
	public enum DispPlacement
	{
		Bottom
	}

	public enum PlugInRole
	{
		Hardware
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PlugInPlacementAttribute : Attribute
	{
		public PlugInPlacementAttribute(DispPlacement placement)
		{
			Placement = placement;
		}

		public DispPlacement Placement { get; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class PlugInQualityAttribute : Attribute
	{
		public PlugInQualityAttribute(PlugInRole role)
		{
			Role = role;
		}

		public PlugInRole Role { get; }
	}
}

namespace BelneVel.PlugIn.Editor
{
	public enum EditModes
	{
		Read,
		Write,
		Create
	}
}

namespace BelneVel.PlugIn.FileHandler
{
	using BelneVel.PlugIn.Editor;

	public enum ModulProcs
	{
		SubmitPath,
		SubmitCollWarning,
		SubmitDesk,
		SubmitMenu,
		SubmitSobByPath,
		SubmitKrl1,
		SubmitKop1,
		SubmitKrl2,
		SubmitKop2,
		SubmitKrl3
	}

	public delegate void EditFileEventHandler(object sender, EditFileEventArgs e);

	public delegate void DoMPEventHandler(object sender, DoMPEventArgs e);

	public delegate void AfterMPEventHandler(object sender, AfterMPEventArgs e);

	public delegate void UserFunctionEventHandler(object sender, UserFunctionEventArgs e);

	public interface IFileHandler
	{
		event EditFileEventHandler EditFile;

		event DoMPEventHandler DoMP;

		event AfterMPEventHandler AfterMP;

		event UserFunctionEventHandler UserFunction;

		void RefreshConfig();

		void RefreshDirectory();

		string GetSelection(bool bRecursive, bool bExploded);

		short TreeRatio { get; set; }

		bool EditorActive { get; set; }
	}

	public class EditFileEventArgs : EventArgs
	{
		public EditFileEventArgs(string fileName, EditModes editMode)
		{
			FileName = fileName;
			EditMode = editMode;
		}

		public string FileName { get; }

		public EditModes EditMode { get; }
	}

	public class DoMPEventArgs : EventArgs
	{
		public DoMPEventArgs(ModulProcs proc, string paraList, string[] itemNames, bool cancel)
		{
			Proc = proc;
			ParaList = paraList;
			ItemNames = itemNames;
			Cancel = cancel;
		}

		public ModulProcs Proc { get; }

		public string ParaList { get; }

		public string[] ItemNames { get; }

		public bool Cancel { get; set; }
	}

	public class AfterMPEventArgs : EventArgs
	{
		public AfterMPEventArgs(ModulProcs proc, string paraList, string[] itemNames, bool ok)
		{
			Proc = proc;
			ParaList = paraList;
			ItemNames = itemNames;
			OK = ok;
		}

		public ModulProcs Proc { get; }

		public string ParaList { get; }

		public string[] ItemNames { get; }

		public bool OK { get; }
	}

	public class UserFunctionEventArgs : EventArgs
	{
		public UserFunctionEventArgs(int index, string param)
		{
			Index = index;
			Param = param;
		}

		public int Index { get; }

		public string Param { get; }
	}
}
