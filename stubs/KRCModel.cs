// Stand-in for the robot controller's model as the plug-ins see it (BelneVel.KRCModel), which the HMI hands in.
using System;
using System.Collections.Generic;

namespace BelneVel.KRCModel
{
	using BelneVel.KRCModel.Commands;
	using BelneVel.KRCModel.Robot;

	public class KrcModel : IServiceProvider
	{
		public CommandDispatcher Commands { get; } = new CommandDispatcher();

		public KrcRobot Robot { get; } = new KrcRobot();

		public short UserMode { get; private set; }

		public event EventHandler DeviceChanged;

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IRobot))
			{
				return Robot;
			}
			return null;
		}

		public void ChangeDevice(short userMode)
		{
			UserMode = userMode;
			if (DeviceChanged != null)
			{
				DeviceChanged(this, EventArgs.Empty);
			}
		}
	}
}

namespace BelneVel.KRCModel.Commands
{
	public class CommandDispatcher
	{
		public List<object> Invoked { get; } = new List<object>();

		public void Invoke(object command)
		{
			Invoked.Add(command);
		}
	}

	public class ModulProcIdentifyer
	{
		public ModulProcIdentifyer(string progName, short callMode, string itemNames)
		{
			ProgName = progName;
			CallMode = callMode;
			ItemNames = itemNames;
		}

		public string ProgName { get; }

		public short CallMode { get; }

		public string ItemNames { get; }

		public override string ToString()
		{
			return ProgName + " " + CallMode + " " + ItemNames;
		}
	}

	public class MenuBarIdentifyer
	{
		public MenuBarIdentifyer(string type, string name)
		{
			Type = type;
			Name = name;
		}

		public string Type { get; }

		public string Name { get; }

		public override string ToString()
		{
			return Type + " " + Name;
		}
	}
}

namespace BelneVel.KRCModel.Robot
{
	using BelneVel.KRCModel.Robot.Interpreter;

	public enum OperationModes
	{
		T1,
		T2,
		Aut,
		Ext
	}

	public delegate void ModeOperationChangedEventHandler(object sender, ModeOperationChangedEventArgs ea);

	public class ModeOperationChangedEventArgs : EventArgs
	{
		public ModeOperationChangedEventArgs(OperationModes newModeOp)
		{
			NewModeOp = newModeOp;
		}

		public OperationModes NewModeOp { get; }
	}

	public interface IRobot
	{
		event ModeOperationChangedEventHandler ModeOperationChanged;

		RobotInterpreter[] Interpreters { get; }
	}

	public class KrcRobot : IRobot
	{
		public event ModeOperationChangedEventHandler ModeOperationChanged;

		public RobotInterpreter[] Interpreters { get; } = { new RobotInterpreter(), new RobotInterpreter() };

		public void SetModeOp(OperationModes modeOp)
		{
			if (ModeOperationChanged != null)
			{
				ModeOperationChanged(this, new ModeOperationChangedEventArgs(modeOp));
			}
		}
	}
}

namespace BelneVel.KRCModel.Robot.Interpreter
{
	public enum ProStates
	{
		Undefined,
		Invalid,
		Free,
		Reset,
		Active,
		Stop,
		End
	}

	public delegate void ProgramStateChangedEventHandler(object sender, ProgramStateChangedEventArgs ea);

	public class ProgramStateChangedEventArgs : EventArgs
	{
		public ProgramStateChangedEventArgs(ProStates newProState)
		{
			NewProState = newProState;
		}

		public ProStates NewProState { get; }
	}

	public class RobotInterpreter
	{
		public event ProgramStateChangedEventHandler ProgramStateChanged;

		public void SetProState(ProStates proState)
		{
			if (ProgramStateChanged != null)
			{
				ProgramStateChanged(this, new ProgramStateChangedEventArgs(proState));
			}
		}
	}
}
