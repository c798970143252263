/*
 * Checks the navigator's behaviour by driving it through a controller model and a control that
 * records every call in Calls. The control's Events property lets a test fire the control's events
 * itself. Each test connects, acts on the model, the navigator or the control, and then asserts on
 * the recorded calls, the menu or softkey bar, the invoked commands or the arguments its event
 * handlers captured.
 */
using System.Collections.Generic;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Interpreter;
using BelneVel.PlugIn.Editor;
using BelneVel.PlugIn.FileHandler;
using PrimaryInterOp.FileHandler2;
using Xunit;

namespace BelneVel.Navigator.Tests
{
	public class FileHandlerTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for each Fact, so every test starts with a
		/// fresh model and navigator.
		/// </summary>
		private readonly KrcModel model = new KrcModel();

		private readonly FILEHANDLER navigator = new FILEHANDLER();

		/// <summary>
		/// Stays null until Connect runs, so a test that skips Connect must not touch it.
		/// </summary>
		private FileH control;

		private IFileHandler FileHandler
		{
			get { return navigator; }
		}

		private void Connect()
		{
			navigator.Connect(model);
			// GetOcx caches the control it creates, so this is the same instance on every call.
			control = (FileH)navigator.GetOcx();
		}

		[Fact]
		public void ConnectingInitialisesTheControlAndTheMenuBar()
		{
			// Before Connect there is no menu bar and the selection reads as empty.
			Assert.Null(navigator.MenuBar);
			Assert.Equal("", FileHandler.GetSelection(true, false));

			Connect();
			navigator.Hide();
			// Show with parameters shows the Control, so Visible is true again after Hide.
			navigator.Show(new object[0]);

			// Exactly these two calls, in this order: showing the navigator records nothing more
			// on the control.
			Assert.Equal(new[] { "InitOCX", "NewLanguage" }, control.Calls);
			Assert.Equal("mFH", navigator.MenuBar.Name);
			Assert.True(navigator.Visible);
		}

		[Fact]
		public void MenuBarFollowsOperationModeAndProgramState()
		{
			Connect();

			model.Robot.SetModeOp(OperationModes.Ext);
			Assert.Equal("mFHExt", navigator.MenuBar.Name);
			model.Robot.Interpreters[1].SetProState(ProStates.Active);
			Assert.Equal("mFHExtSel", navigator.MenuBar.Name);
			// Leaving the Active state drops the Sel suffix again, while the Ext mode stays.
			model.Robot.Interpreters[1].SetProState(ProStates.Invalid);
			Assert.Equal("mFHExt", navigator.MenuBar.Name);
		}

		[Fact]
		public void SoftKeyBarGetsTheEditorSuffixWhileTheEditorIsActive()
		{
			// The default bar name holds even without Connect.
			Assert.Equal("SKLFH_N", navigator.SoftKeyBar);

			FileHandler.EditorActive = true;
			navigator.SoftKeyBar = "SKLFH_N";
			Assert.Equal("SKLFH_N_E", navigator.SoftKeyBar);
			navigator.SoftKeyBar = "";
			// An empty name leaves the previous bar in place instead of clearing it.
			Assert.Equal("SKLFH_N_E", navigator.SoftKeyBar);
		}

		[Fact]
		public void FileHandlerCallsReachTheControl()
		{
			Connect();
			control.Selection = new[] { "a.src", "b.src" };

			Assert.Equal("a.src;b.src", FileHandler.GetSelection(true, false));
			FileHandler.RefreshConfig();
			FileHandler.RefreshDirectory();
			Assert.Contains("RefreshConfig", control.Calls);
			// The control records "ModulProc " plus the id and the parameter list, so the trailing
			// space means RefreshDirectory sent id 81 with an empty list.
			Assert.Contains("ModulProc 81 ", control.Calls);
			FileHandler.TreeRatio = 30;
			Assert.Equal(30, control.TreeRatio);
			Assert.Equal(30, FileHandler.TreeRatio);
		}

		[Fact]
		public void EditFileAndUserFunctionReachTheirSubscribers()
		{
			Connect();
			EditFileEventArgs editFile = null;
			UserFunctionEventArgs userFunction = null;
			FileHandler.EditFile += new EditFileEventHandler(delegate(object sender, EditFileEventArgs e) { editFile = e; });
			FileHandler.UserFunction += new UserFunctionEventHandler(delegate(object sender, UserFunctionEventArgs e) { userFunction = e; });

			// The control passes edit mode 2, which arrives as EditModes.Create.
			control.Events.EditFile("a.src", 2);
			control.Events.UserFunction(4, "Archive");

			Assert.Equal("a.src", editFile.FileName);
			Assert.Equal(EditModes.Create, editFile.EditMode);
			Assert.Equal(4, userFunction.Index);
			Assert.Equal("Archive", userFunction.Param);
		}

		[Fact]
		public void SubmittingAModuleProgramSendsItToTheController()
		{
			Connect();
			control.Selection = new[] { "a.src", "b.src" };
			DoMPEventArgs doMP = null;
			AfterMPEventArgs afterMP = null;
			FileHandler.DoMP += new DoMPEventHandler(delegate(object sender, DoMPEventArgs e) { doMP = e; });
			FileHandler.AfterMP += new AfterMPEventHandler(delegate(object sender, AfterMPEventArgs e) { afterMP = e; });

			// From "prog;3;0;1" the test expects program name prog and call mode 3. It expects
			// item names made of the rest, 0;1, followed by the selection: 0;1;a.src;b.src.
			navigator.ModulProc((short)ModulProcs.SubmitKrl2, "prog;3;0;1");

			Assert.Equal(ModulProcs.SubmitKrl2, doMP.Proc);
			Assert.Equal("prog;3;0;1", doMP.ParaList);
			Assert.Equal(control.Selection, doMP.ItemNames);
			// Assert.Single fails unless exactly one command was invoked, and returns it for the
			// checks below.
			ModulProcIdentifyer command = (ModulProcIdentifyer)Assert.Single(model.Commands.Invoked);
			Assert.Equal("prog", command.ProgName);
			Assert.Equal(3, command.CallMode);
			Assert.Equal("0;1;a.src;b.src", command.ItemNames);
			Assert.Equal(ModulProcs.SubmitKrl2, afterMP.Proc);
			Assert.True(afterMP.OK);
		}

		[Fact]
		public void NoModuleProgramIsSentWhenCancelledUnknownOrWithoutCallMode()
		{
			Connect();
			bool cancel = true;
			List<string> events = new List<string>();
			FileHandler.DoMP += new DoMPEventHandler(delegate(object sender, DoMPEventArgs e) { events.Add("DoMP"); e.Cancel = cancel; });
			FileHandler.AfterMP += new AfterMPEventHandler(delegate(object sender, AfterMPEventArgs e) { events.Add("AfterMP"); });

			// A cancelling DoMP handler makes ModulProc return 0, and AfterMP never fires.
			Assert.Equal(0, navigator.ModulProc((short)ModulProcs.SubmitKrl1, "prog;3"));
			Assert.Equal(new[] { "DoMP" }, events);
			cancel = false;
			events.Clear();
			// 99 is no ModulProcs value, so no event fires at all.
			navigator.ModulProc(99, "prog;3");
			Assert.Empty(events);
			// A parameter list with no call mode still fires both events but invokes no command.
			navigator.ModulProc((short)ModulProcs.SubmitKrl1, "prog");
			Assert.Equal(new[] { "DoMP", "AfterMP" }, events);
			Assert.Empty(model.Commands.Invoked);
		}

		[Fact]
		public void WithoutADoMPSubscriberOnlyXEditIsSent()
		{
			Connect();
			control.Selection = new[] { "a.src" };

			// With no DoMP handler, neither a program other than XEDIT nor XEDIT with call mode 3
			// is sent. Only "XEDIT;11;1" becomes a command, with item names 1;a.src.
			navigator.ModulProc((short)ModulProcs.SubmitKrl1, "prog;11");
			navigator.ModulProc((short)ModulProcs.SubmitKrl1, "XEDIT;3");
			navigator.ModulProc((short)ModulProcs.SubmitKrl1, "XEDIT;11;1");

			ModulProcIdentifyer command = (ModulProcIdentifyer)Assert.Single(model.Commands.Invoked);
			Assert.Equal("XEDIT", command.ProgName);
			Assert.Equal(11, command.CallMode);
			Assert.Equal("1;a.src", command.ItemNames);
		}

		[Fact]
		public void DeviceChangeHandsTheUserModeToTheControl()
		{
			Connect();

			// Sets the model's UserMode and raises DeviceChanged.
			model.ChangeDevice(20);

			Assert.Equal(20, control.UserMode);
		}

		[Fact]
		public void DisconnectingExitsTheControlAndStopsFollowingTheRobotAndTheDevice()
		{
			Connect();

			navigator.Disconnect();
			// After Disconnect, neither the mode change nor the device change reaches the
			// navigator: the menu bar stays mFH and the control's UserMode stays 0.
			model.Robot.SetModeOp(OperationModes.Ext);
			model.ChangeDevice(20);

			Assert.Equal("ExitOCX", control.Calls[control.Calls.Count - 1]);
			Assert.Equal("mFH", navigator.MenuBar.Name);
			Assert.Equal(0, control.UserMode);
		}
	}
}
