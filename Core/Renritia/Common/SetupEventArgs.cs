using System;

namespace Renritia.Common
{
    /// <summary>
    /// Raised through SettingEventHandler while a settings file is set up.
    /// </summary>
    public class SetupEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Raised through ProgressEventHandler.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
    }
}
