using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;


namespace SilverlightBI.Library {
    /// <summary>
    /// Signals the viewer raises to its host. Members rely on implicit numbering from zero, so
    /// inserting or reordering entries changes the values of every later member.
    /// </summary>
    public enum IViewerEventsEnum {
        /// <summary>
        /// Event called when the viewer starts doing something. Consumer should consider this as a cue to display a busy indicator
        /// </summary>
        OnBusy,

        /// <summary>
        /// Event called when the viewer has stopped busy activity. Consumer should consider this as a cue to stop displaying busy indicator
        /// </summary>
        OnIdle,

        /// <summary>
        /// Event called when an error occurred. Consumer should consider this as a cue to display an error.
        /// </summary>
        OnError,

        /// <summary>
        /// Event called when a message is set for the user
        /// </summary>
        OnMessage,

        /// <summary>
        /// Event called when the report is asked to be saved by the user
        /// </summary>
        OnSaveReport,

        /// <summary>
        /// Event called when the report is asked to be saved with a new name by the user
        /// </summary>
        OnSaveAsReport
    }
    /// <summary>
    /// How a report is opened. The three Convert modes follow the standard modes and also take
    /// implicit values, so their order matters to any stored or compared numbers.
    /// </summary>
    public enum IViewerOpenMode {
        // Standard Modes
        View,
        Edit,
        /// <summary>
        /// Unlike View and Edit, this starts without an existing report.
        /// </summary>
        New,    // Creates a blank report

        /// <summary>
        /// Converts the current parameters for Query parameters.
        /// </summary>
        ConvertToQueryBasedParameters,
        /// <summary>
        /// Converts parameters to dynamic parameters 
        /// </summary>
        ConvertToDynamicParameters,
        /// <summary>
        /// Converts the parameters to static dropdown list parameters
        /// </summary>
        ConvertToStaticParameters
    }
}
