/*
 * Defines the argument types for EVA synchronization and file-import progress messages, each
 * carrying one text that is set only through its constructor, and the delegates that receive them
 * directly.
 */
using System;

namespace Meltalix.EVA.Events
{

    public class EvaSynchroEvent : EventArgs
    {
        public string Message
        {
            get;
            private set;
        }
        public EvaSynchroEvent(string message)
        {
            Message = message;
        }
    }

    public class ImportFileEvent : EventArgs
    {
        public string Message
        {
            get;
            private set;
        }
        public ImportFileEvent(string message)
        {
            Message = message;
        }
    }

    public delegate void EvaSynchroDelegate(EvaSynchroEvent e);
    public delegate void ImportFileDelegate(ImportFileEvent e);

}
