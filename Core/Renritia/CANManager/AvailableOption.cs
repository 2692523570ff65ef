/*
 * Holds the state of one option as a plain record: its type, whether it is available, click
 * counts, a file, an unlimited flag and text. No property validates or derives anything, so each
 * getter returns exactly what its setter stored and callers own any consistency between the
 * fields.
 */
using System;
using System.IO;

namespace Renritia.CANManager {
    public class AvailableOption {
        OptionType _type;
        bool _available;
        /// <summary>
        /// Click counts are kept as strings, so any arithmetic on them needs parsing by the caller.
        /// </summary>
        string _totalClicks;
        string _remainingClicks;
        string _file;
        bool _unlimited;
        string _text;

        public OptionType Type {
            get { return _type; }
            set { _type = value; }
        }
        public bool Available {
            get { return _available; }
            set { _available = value; }
        }
        public string TotalClicks {
            get { return _totalClicks; }
            set { _totalClicks = value; }
        }
        public string RemainingClicks {
            get { return _remainingClicks; }
            set { _remainingClicks = value; }
        }
        public string File {
            get { return _file; }
            set { _file = value; }
        }
        public bool Unlimited {
            get { return _unlimited; }
            set { _unlimited = value; }
        }
        public string Text {
            get { return _text; }
            set { _text = value; }
        }
    }
}
