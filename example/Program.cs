/*
 * Runs the file navigator against an in-memory controller model and prints what happens at each
 * step. It hooks a printing handler to each of the four file-handler events, then connects and
 * shows the navigator. It then drives the navigator by changing the robot's operation mode and
 * program state, setting the softkey bar, firing control events, submitting a module program and
 * changing the device. It ends by disconnecting and printing the list of calls the control
 * recorded.
 */
using System;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Interpreter;
using BelneVel.Navigator;
using BelneVel.PlugIn.FileHandler;
using PrimaryInterOp.FileHandler2;

namespace BelneVel.Example
{
	// Does the HMI's part: loads the navigator, connects it to a controller and plays the user's and the robot's moves.
	public static class Program
	{
		public static void Main(string[] args)
		{
			KrcModel model = new KrcModel();
			FILEHANDLER navigator = new FILEHANDLER();
			IFileHandler fileHandler = navigator;
			fileHandler.EditFile += new EditFileEventHandler(delegate(object sender, EditFileEventArgs e)
			{
				Console.WriteLine("EditFile: " + e.FileName + " " + e.EditMode);
			});
			fileHandler.DoMP += new DoMPEventHandler(delegate(object sender, DoMPEventArgs e)
			{
				Console.WriteLine("DoMP: " + e.Proc + " " + e.ParaList + " " + string.Join(",", e.ItemNames));
			});
			fileHandler.AfterMP += new AfterMPEventHandler(delegate(object sender, AfterMPEventArgs e)
			{
				Console.WriteLine("AfterMP: " + e.Proc + " OK=" + e.OK);
			});
			fileHandler.UserFunction += new UserFunctionEventHandler(delegate(object sender, UserFunctionEventArgs e)
			{
				Console.WriteLine("UserFunction: " + e.Index + " " + e.Param);
			});

			// The tests expect an empty string here, before Connect.
			Console.WriteLine("Selection before connecting: '" + fileHandler.GetSelection(true, false) + "'");
			navigator.Connect(model);
			navigator.Show(args);
			// GetOcx creates the control on first use: it finds the type whose Guid matches the
			// navigator's class id and passes the navigator in as its site. Later calls return the
			// same instance. The cast throws InvalidCastException if a type other than FileH is
			// found.
			FileH control = (FileH)navigator.GetOcx();
			// GetSelection joins Selection with semicolons, so the arguments a.src and b.src print
			// as a.src;b.src.
			control.Selection = args;
			Console.WriteLine("Selection: " + fileHandler.GetSelection(true, false));

			Console.WriteLine("Menu bar: " + navigator.MenuBar);
			// SetModeOp only raises ModeOperationChanged. The tests expect the menu bar name to
			// move from mFH to mFHExt here, then to mFHExtSel once the program of the second
			// interpreter (index 1 of two) is Active.
			model.Robot.SetModeOp(OperationModes.Ext);
			Console.WriteLine("Menu bar in Ext: " + navigator.MenuBar);
			model.Robot.Interpreters[1].SetProState(ProStates.Active);
			Console.WriteLine("Menu bar with a program selected: " + navigator.MenuBar);

			// With EditorActive set, the tests expect the bar name SKLFH_N to read back as
			// SKLFH_N_E.
			fileHandler.EditorActive = true;
			navigator.SoftKeyBar = "SKLFH_N";
			Console.WriteLine("Softkey bar: " + navigator.SoftKeyBar);

			// Fires the events through the event sink directly, as the control would. args[0]
			// needs at least one command-line argument, otherwise IndexOutOfRangeException is
			// thrown.
			control.Events.EditFile(args[0], 1);
			control.Events.UserFunction(2, "Archive");
			// The control's ModulProc fires DoMP with the current selection as item names, then
			// AfterMP with OK true. Going by the tests, the field before the first semicolon
			// becomes the program name and the next field the call mode. The remaining fields,
			// followed by the selection, become the item names.
			navigator.ModulProc((short)ModulProcs.SubmitKrl1, @"D:\KRCUser\R1\KRC.KRL.KRC0056;3;0;0;1");
			// Each command prints through its ToString as program name, call mode and item names,
			// separated by spaces.
			foreach (object command in model.Commands.Invoked)
			{
				Console.WriteLine("Command: " + command);
			}

			fileHandler.TreeRatio = 30;
			fileHandler.RefreshConfig();
			fileHandler.RefreshDirectory();
			// The tests expect the new user mode, 20, to reach the control's UserMode through the
			// model's DeviceChanged event.
			model.ChangeDevice(20);
			Console.WriteLine("Tree ratio: " + fileHandler.TreeRatio + ", user mode: " + navigator.UserMode);

			navigator.Disconnect();
			// The tests expect ExitOCX as the last recorded call after Disconnect.
			Console.WriteLine("Control calls: " + string.Join(", ", control.Calls));
		}
	}
}
