/*
 * Adapts a delegate to ICommand: CanExecute is always true, and Execute passes its parameter to
 * the delegate when one is set.
 */
using System;
using System.Windows.Input;

namespace SilverlightBI.Library
{
	/// <summary>
	/// Special command for default action of a control
	/// </summary>
	public class FormControlDefaultCommand : ICommand
	{
		public Action<object> DefaultAction { get; set; }

		public FormControlDefaultCommand(Action<object> defaultAction)
		{
			DefaultAction = defaultAction;
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		public void Execute(object parameter)
		{
			// With no action set, Execute does nothing instead of throwing.
			if (DefaultAction != null)
				DefaultAction(parameter);
		}
	}
}
