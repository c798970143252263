using System;

namespace BelneVel.Navigator
{
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using BelneVel;
	using BelneVel.KRCModel;
	using BelneVel.KRCModel.Commands;
	using BelneVel.AxWrapper;
	using BelneVel.KRCModel.Robot;
	using BelneVel.KRCModel.Robot.Interpreter;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.FileHandler;
	using BelneVel.PlugIn.Editor;
	using PrimaryInterOp.FileHandler2;

	/// <summary>
	/// AxWrapper für OCX-File FileHandler2
	/// </summary>
	[PlugInPlacement(DispPlacement.Bottom)]
	[PlugInQuality(PlugInRole.Hardware)]
	[DesignTimeVisible(true), DefaultEvent("UserFunction")]
	[AxHost.Clsid("{7ce56883-f227-11d0-ae3c-0060c80100e5}")]
	public class FILEHANDLER : AxWrapperBase, IFileHandler
	{

		private _DFileH ocx;

		private AxEventMulticaster eventMulticaster;

		/// <summary>
		/// Referenz auf das Roboterobjekt des KRCModels.
		/// </summary>
		private IRobot robot;

		/// <summary>
		/// The editFileEvent delegate.
		/// </summary>
		private EditFileEventHandler editFileEvent;

		/// <summary>
		/// Implementation des IFileHandler-Vertrags.
		/// </summary>
		event EditFileEventHandler IFileHandler.EditFile
		{
			add { editFileEvent += value; }
			remove { editFileEvent -= value; }
		}

		/// <summary>
		/// The doMPEvent delegate.
		/// </summary>
		private DoMPEventHandler doMPEvent;

		/// <summary>
		/// Implementation des IFileHandler-Vertrags.
		/// </summary>
		event DoMPEventHandler IFileHandler.DoMP
		{
			add { doMPEvent += value; }
			remove { doMPEvent -= value; }
		}

		/// <summary>
		/// The afterMPEvent delegate.
		/// </summary>
		private AfterMPEventHandler afterMPEvent;

		/// <summary>
		/// Implementation des IFileHandler-Vertrags.
		/// </summary>
		event AfterMPEventHandler IFileHandler.AfterMP
		{
			add { afterMPEvent += value; }
			remove { afterMPEvent -= value; }
		}

		/// <summary>
		/// The userFunctionEvent delegate.
		/// </summary>
		private UserFunctionEventHandler userFunctionEvent;

		/// <summary>
		/// Implementation des IFileHandler-Vertrags.
		/// </summary>
		event UserFunctionEventHandler IFileHandler.UserFunction
		{
			add { userFunctionEvent += value; }
			remove { userFunctionEvent -= value; }
		}

		#region IFileHandler Members

		void IFileHandler.RefreshConfig()
		{
			// Reaches the OCX only when both the model and the OCX exist; otherwise the call does
			// nothing.
			if (krcModel != null)
			{
				if (ocx != null)
				{
					ocx.RefreshConfig();
				}
			}
		}

		void IFileHandler.RefreshDirectory()
		{
			if (krcModel != null)
			{
				if (ocx != null)
				{
					// ModulProc, nProcID == 81 Verzeichnisse neu einlesen! (ab V.1.4.55)
					ocx.ModulProc(81, "");
				}
			}
		}

		string IFileHandler.GetSelection(bool bRecursive, bool bExploded)
		{
			if (krcModel != null)
			{
				if (ocx != null)
				{
					return ocx.GetSelection(bRecursive, bExploded);
				}
			}

			// Rückgabe einer Dummy-Selection
			return string.Empty;
		}

		short IFileHandler.TreeRatio
		{
			get { return _TreeRatio; }
			set { _TreeRatio = value; }
		}

		/// <summary>
		/// The isEditorActive.
		/// </summary>
		private bool isEditorActive;

		/// <summary>
		/// Gets or sets a value indicating whether [editor active].
		/// </summary>
		/// <value><c>true</c> if [editor active]; otherwise, <c>false</c>.</value>
		bool IFileHandler.EditorActive
		{
			get { return isEditorActive; }
			// Setting this does not switch the current soft key bar; the suffix takes effect on
			// the next SetSoftKeyBar call.
			set { isEditorActive = value;  }
		}

		#endregion

		public override void Show(object[] parameter)
		{
			base.Show(parameter);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FILEHANDLER"/> class.
		/// </summary>
		public FILEHANDLER() : this(0, CmdBarMode.TrackFile)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FILEHANDLER"/> class.
		/// </summary>
		/// <param name="displayState">Das Anzeige-<see cref="DispMode">Bitflag</see> zur Übergabe des Anzeigemodus.</param>
		/// <param name="commandBarMode">Der Anzeigemodus (und Hidemodus) für die Navigation Command bzw. Status-Bar.</param>
		public FILEHANDLER(DispMode displayState, CmdBarMode commandBarMode)
			: base("7ce56883-f227-11d0-ae3c-0060c80100e5", displayState, commandBarMode)
		{
			// Dateiübersicht ist immer via [Dateiansicht] aktiv.
			SetSoftKeyBar("SKLFH_N");
		}

		protected override void OnConnection()
		{
			base.OnConnection();

			// Dateiübersicht auf die Roboterdaten im KRC setzen.
			robot = (IRobot)((IServiceProvider)krcModel).GetService(typeof(IRobot));
			robot.ModeOperationChanged += new ModeOperationChangedEventHandler(OnModeOperationChanged);
			robot.Interpreters[1].ProgramStateChanged += new ProgramStateChangedEventHandler(OnProgramState1Changed);

			// Workaround-Aufruf um die Sprachtabellen in der OCX immer auf Englisch zu setzen.
			// Somit funktionieren in der Navigation SelectM und SelectC in allen Sprachen, vorausgesetzt,
			// das Hidden-Attribut ist korrekt in den Programmdateien eingestellt.
			// Der Fileview muss evtl. auch bei einem MadeSelection aktiv sein, somit wird
			// die Dateiübersicht hier in Eglisch initialisiert.

			ocx.NewLanguage();

			// DeviceChange abfangen
			krcModel.DeviceChanged += new EventHandler(OnDeviceChanged);
		}

		protected override void OnDisconnection()
		{
			if (robot != null)
			{
				// A new delegate removes the earlier one because delegates compare equal by target
				// and method. DeviceChanged is removed only here, matching its addition after
				// robot was set.
				robot.ModeOperationChanged -= new ModeOperationChangedEventHandler(OnModeOperationChanged);
				robot.Interpreters[1].ProgramStateChanged -= new ProgramStateChangedEventHandler(OnProgramState1Changed);
				krcModel.DeviceChanged -= new EventHandler(OnDeviceChanged);
			}

			// Handlers are removed before the base class disconnects.
			base.OnDisconnection();
		}

		//#########################################
		//# Überschriebene Methoden von AxWrapperBase.
		//#########################################

		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				// The cookie ties the multicaster to the OCX event connection point. If this
				// fails, the exception is discarded and no OCX events arrive.
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DFileHEvents));
			}
			catch (Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
				// The OCX is told to exit while the sink is still connected, so events it raises
				// while exiting still reach the multicaster.
				ocx.ExitOCX();
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}
        
		protected override void AttachInterfaces()
		{
			try
			{
				// If this fails, ocx stays null; the IFileHandler members check for that and do
				// nothing.
				ocx = (_DFileH)GetOcx();
			}
			catch(Exception)
			{
			}
		}

		protected override void _InitOCX()
		{
			ocx.InitOCX();
		}

		protected override void _ExitOCX()
		{
			ocx.ExitOCX();
		}

		protected override short _ModulProc(short procID, string parameterList)
		{
			return ocx.ModulProc(procID, parameterList);
		}

		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			ocx.IncParam(nIndex, bPlus, nStep);
		}

		protected override void _NewConDB()
		{
			ocx.NewConDB();
		}

		protected override void _NewLanguage()
		{
			ocx.NewLanguage();
		}


		//#########################################
		//# Wrapper auf die OCX-Funktionen.
		//#########################################
		protected override short _LogLevel
		{
			get { return ocx.LogLevel;  }
			set { ocx.LogLevel = value; }
		}

		/// <summary>
		/// Gets or sets the color of the back.
		/// </summary>
		protected override uint _BackColor
		{
			get { return ocx.BackColor;  }
			set { ocx.BackColor = value; }
		}

		protected override short _UserMode
		{
			get { return ocx.UserMode;  }
			set { ocx.UserMode = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DispId(1)]
		protected virtual short _TreeRatio
		{
			get { return ocx.TreeRatio;  }
			set { ocx.TreeRatio = value; }
		}

		protected override int _DefaultWidth { get { return ocx.DefaultWidth; } }

		/// <summary>
		/// Evaluates the EditFile event.
		/// </summary>
		/// <param name="fileName">The fileName.</param>
		/// <param name="editMode">The editMode.</param>
		internal void OnEditFile(string fileName, short editMode)
		{
			// Event nur auswerten, falls einer angemeldet ist.
			if(editFileEvent != null)
			{
				// editMode is cast without a range check, unlike the DoMP IDs, so undefined values
				// reach subscribers.
				EditFileEventArgs e = new EditFileEventArgs(fileName, (EditModes)editMode);
				editFileEvent(this, e);
			}
		}

		/// <summary>
		/// Wertet den DoMP-Event aus.
		/// </summary>
		/// <param name="nProcID">Die Modulpragramm-ID.</param>
		/// <param name="strParaList">Die Parameterliste.</param>
		/// <param name="astrItemNames">Die zu bearbeitenden Dateien (Selektion).</param>
		/// <param name="bCancel">Abbruch des Modulprogramms.</param>
		internal void RaiseDoMP(short nProcID, ref string strParaList, ref object astrItemNames, ref bool bCancel)
		{
			// Event nur auswerten, falls einer angemeldet ist.
			if(doMPEvent != null)
			{
				// Event nur auswerten, falls der Input gültig ist.
				if(Enum.IsDefined(typeof(ModulProcs), (int)nProcID))
				{
					ModulProcs proc = (ModulProcs)nProcID;
					DoMPEventArgs e = new DoMPEventArgs(proc, strParaList, (string[])astrItemNames, bCancel);
					doMPEvent(this, e);
					// Only Cancel is copied back to the ref arguments; the parameter list handed
					// back to the OCX is not changed here.
					bCancel = e.Cancel;
					if(true == bCancel)
					{
						return;
					}

					switch(proc)
					{
						case ModulProcs.SubmitPath:
						case ModulProcs.SubmitCollWarning:
						case ModulProcs.SubmitDesk:
						case ModulProcs.SubmitMenu:
						case ModulProcs.SubmitSobByPath:
						case ModulProcs.SubmitKrl1:
						case ModulProcs.SubmitKop1:
						case ModulProcs.SubmitKrl2:
						case ModulProcs.SubmitKop2:
						case ModulProcs.SubmitKrl3:

							// Bei [Import/Export] übergibt das SPS-Object in die Parameterliste
							// einen Pfad+Programmnamen. Diese Information benutzen wir, um die Submitinterpreterdatei zu starten.
							// e.g. D:\KRCUser\R1\KRC.KRL.KRC0056;3
							string[] strSubStr = strParaList.Split(';');
							if(strSubStr.Length >= 2)
							{
								string strProgName = strSubStr[0].Trim();										// Programmname im DOS-Format
								// short.Parse throws if the second field is not a number, and the
								// exception leaves this event call.
								short nCallMode = short.Parse(strSubStr[1]);									// Ausführungsart; 1 = PRO_RUN, 3 = PRO_SELECT
								string strItemNames = string.Empty;
								if(strSubStr.Length > 2)
								{
									strItemNames = string.Join(";", strSubStr, 2, strSubStr.Length - 2) + ";";	// Projekteinstellungen, e.g. 0;0;1;0;0;0;0 für Import/Export (0 falls nicht vorhanden)
								}
								// The cast requires a string array, and a null selection makes
								// string.Join throw.
								strItemNames += string.Join(";", (string[])astrItemNames);						// selektierte Datei
								krcModel.Commands.Invoke(new ModulProcIdentifyer(strProgName, nCallMode, strItemNames));
							}
							return;	// Summary... und Parameterfenster dürfen nicht mehr erscheinen!

						// Other defined IDs only notify the subscriber.
						default:
							return;
					}
				}
				return;
			}

			/****************************************
			* Diese Bedingungen sind hier nur noch aus Versions-Kompatibilität enthalten!
			*****************************************/
			string[] strStr = strParaList.Split(';');
			if(strStr.Length >= 2)
			{
				string strProgName = strStr[0].Trim();						// Programmname im DOS-Format
				short nCallMode = short.Parse(strStr[1]);					// Ausführungsart; 1 = PRO_RUN, 3 = PRO_SELECT
				if((strProgName == "XEDIT") && (nCallMode == 11))
				{
					string strItemNames = "";
					// Falls mehr als nur der Programmname im String enthalten ist,
					// dann aus dem String den ersten Parameter (XEDIT Programmname und Anzeigemodus (Read, Write, Create)) ausschneiden.
					if(strStr.Length > 2)
					{
						strItemNames = String.Join(";", strStr, 2, strStr.Length - 2) + ";";
					}
					// Selektierte Datei anhängen.
					strItemNames += String.Join(";", (string[])astrItemNames);
					krcModel.Commands.Invoke(new ModulProcIdentifyer(strProgName, nCallMode, strItemNames));
				}
			}
		}

		/// <summary>
		/// Wertet den AfterMP-Event aus.
		/// </summary>
		/// <param name="nProcID">Die Modulpragramm-ID.</param>
		/// <param name="strParaList">Die Parameterliste.</param>
		/// <param name="astrItemNames">Die bearbeiteten Dateien (Selektion).</param>
		/// <param name="bOK">Zeigt den Status des Modulprogramms an.</param>
		internal void RaiseAfterMP(short nProcID, ref string strParaList, ref object astrItemNames, bool bOK)
		{
			// Event nur auswerten, falls einer angemeldet ist.
			if(afterMPEvent != null)
			{
				// Event nur auswerten, falls der Input gültig ist.
				if(Enum.IsDefined(typeof(ModulProcs), (int)nProcID))
				{
					// Unknown IDs are dropped, and the ref arguments are passed on without being
					// written back.
					ModulProcs proc = (ModulProcs)nProcID;
					afterMPEvent(this, new AfterMPEventArgs(proc, strParaList, (string[])astrItemNames, bOK));
				}
			}
		}

		/// <summary>
		/// Evaluates the UserFunction event.
		/// </summary>
		/// <param name="nIndex">The n index.</param>
		/// <param name="strParam">The str param.</param>
		internal void RaiseUserFunction(int nIndex, string strParam)
		{
			// Event nur auswerten, falls einer angemeldet ist.
			if(userFunctionEvent != null)
			{
				UserFunctionEventArgs e = new UserFunctionEventArgs(nIndex, strParam);
				userFunctionEvent(this, e);
			}
		}

		/// <summary>
		/// Sets the softkey bar to be used, depending of the operation mode.
		/// </summary>
		/// <param name="name">Die Bezeichnung der Softkeybarlayout.</param>
		protected override void SetSoftKeyBar(string name)
		{
			// Falls womöglich leer, dann einfach return, d.h. der Bar bleibt eingestellt
			if(name == string.Empty)
			{
				return;
			}

			string barName = name;
			// The suffix is applied only when a bar is set, so "SKLFH_N" becomes "SKLFH_N_E". The
			// constructor call runs while isEditorActive is still false and never gets the suffix.
			if((isEditorActive == true) && (barName != ""))
			{
				barName += "_E";
			}

			base.SetSoftKeyBar(barName);
		}

		/// <summary>
		/// Retrieves the menu bar.
		/// </summary>
		protected override MenuBarIdentifyer GetMenuBarIntern()
		{
			// The menu bar is built on first request only; after that the mode and program state
			// handlers rebuild it.
			if(base.GetMenuBarIntern() == null)
			{
				SetMenuBar(BuildMenuBar());
			}
			return base.GetMenuBarIntern();
		}

		/// <summary>
		/// Baut einen menubar-String aus dem aktuellen Status zusammen.
		/// </summary>
		/// <returns>Ein <see cref="MenuBarIdentifyer"/>.</returns>
		protected MenuBarIdentifyer BuildMenuBar()
		{
			// Without a model the current bar, possibly null, is returned unchanged.
			MenuBarIdentifyer menuBar = base.GetMenuBarIntern();

			if(krcModel != null)
			{
				// Menu zusammenstellen.
				string strMenuBar = "mFH";

				if(currentModeOp == OperationModes.Ext)
				{
					strMenuBar += "Ext";
				}

				// Falls nicht im Dateiauswahlfenster, dann Einstellung [mFH] benutzen.
				if(currentProState != ProStates.Invalid && currentProState != ProStates.Undefined)
				{
					strMenuBar += "Sel";
				}
	
				menuBar = new MenuBarIdentifyer("MENU", strMenuBar);
			}

			return menuBar;
		}

		/// <summary>
		/// Die aktuelle <see cref="OperationModes">Betriebsart</see>.
		/// </summary>
		private OperationModes currentModeOp;

		/// <summary>
		/// Der aktuelle <see cref="ProStates">Programmstatus</see>
		/// </summary>
		private ProStates currentProState;

		/// <summary>
		/// Zeigt den akutellen Betriebsartstatus an und aktualisiert darauf die Navigation.
		/// </summary>
		/// <param name="sender">Das Sender Object.</param>
		/// <param name="ea">Eine Instanz von <see cref="ModeOperationChangedEventArgs"/>.</param>
		private void OnModeOperationChanged(object sender, ModeOperationChangedEventArgs ea)
		{
			// The field must be set before BuildMenuBar, which reads it.
			currentModeOp = ea.NewModeOp;
			SetMenuBar(BuildMenuBar());
		}

		/// <summary>
		/// Zeigt den akutellen Interpreterstatus an und aktualisiert darauf die Navigation.
		/// </summary>
		/// <param name="sender">Das Sender Object.</param>
		/// <param name="ea">Eine Instanz von <see cref="ProgramStateChangedEventArgs"/>.</param>
		private void OnProgramState1Changed(object sender, ProgramStateChangedEventArgs ea)
		{
			// The field must be set before BuildMenuBar, which reads it.
			currentProState = ea.NewProState;
			SetMenuBar(BuildMenuBar());
		}

		private void OnDeviceChanged(object sender, EventArgs e)
		{
			// Keeps the OCX user mode in step with the model whenever the device changes.
			ocx.UserMode = krcModel.UserMode;
		}
	}
}
