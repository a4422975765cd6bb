using System;
using UnityEngine;

namespace Microsoft.Mixer
{
    /// <summary>
    /// Event arguments for passing InteractiveManager events to 3rd party systems.
    /// </summary>
    public class InteractiveEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveEventArgs"/> class.
        /// </summary>
        public InteractiveEventArgs()
        {
            // Time records when these args were constructed, in UTC.
            this.Time = DateTime.UtcNow;
            // The defaults mean no error: code 0 and an empty message.
            this.ErrorCode = 0;
            this.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveEventArgs"/> class.
        /// </summary>
        /// <param name="type">Event type.</param>
        internal InteractiveEventArgs(InteractiveEventType type)
        {
            // This constructor keeps the no-error defaults and sets only the event type.
            this.Time = DateTime.UtcNow;
            this.ErrorCode = 0;
            this.ErrorMessage = string.Empty;
            this.EventType = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveEventArgs"/> class.
        /// </summary>
        /// <param name="type">Event type.</param>
        /// <param name="errorCode">Validation error code.</param>
        /// <param name="errorMessage">Validation error message.</param>
        internal InteractiveEventArgs(InteractiveEventType type, int errorCode, string errorMessage)
        {
            this.Time = DateTime.UtcNow;
            this.ErrorCode = errorCode;
            // errorMessage is stored as given, so unlike the other constructors it can be null.
            this.ErrorMessage = errorMessage;
            this.EventType = type;
        }

        /// <summary>
        /// Gets UTC time of the Interactive Event.
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Gets validation error code if there was an error.
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// Gets validation error message if there was an error.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Gets type of event that has been fired from the interactive manager.
        /// InteractivityStateChanged vs MessageReceived.
        /// </summary>
        public InteractiveEventType EventType { get; private set; }
    }

    /// <summary>
    /// Event arguments for passing InteractiveManager events to 3rd party systems that expect additional inforamtion in nested objects.
    /// </summary>
    public class InteractiveMessageEventArgs : InteractiveEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveMessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">Message of the Interactive Event.</param>
        internal InteractiveMessageEventArgs(string message)
        {
            // The base parameterless constructor runs first, so EventType keeps its default enum
            // value and the error fields stay at the no-error defaults.
            this.Message = message;
        }

        /// <summary>
        /// Gets json string of the Interactive Event.
        /// </summary>
        public string Message { get; private set; }
    }

    /// <summary>
    /// Event arguments for passing InteractiveManager interactivity state change events to 3rd party systems.
    /// </summary>
    public class InteractivityStateChangedEventArgs : InteractiveEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InteractivityStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="type">Interactivity state of the Interactive Event.</param>
        internal InteractivityStateChangedEventArgs(InteractiveEventType type, InteractivityState state)
            : base(type)
        {
            // base(type) sets the time, the no-error defaults and the event type before State is
            // stored.
            this.State = state;
        }

        /// <summary>
        /// Gets interactivity state of the Interactive Event.
        /// </summary>
        public InteractivityState State { get; private set; }
    }
}
