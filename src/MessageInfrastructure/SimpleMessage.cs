/*
 * A message made of a type and text. The parameterless form means SwitchToMain with empty text,
 * and each shorter constructor chains to the full one.
 */
using System;

using GalaSoft.MvvmLight.Messaging;
using Diploma.Model;

namespace Diploma.MessageInfrastructure
{
    class SimpleMessage
    {
        public SimpleMessage() : this(MessageType.SwitchToMain) { }

        public SimpleMessage(MessageType type) : this(type, string.Empty) { }

        public SimpleMessage(MessageType type, string message)
        {
            this.Type = type;
            this.Message = message;
        }

        public MessageType Type { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// SwitchToMain comes first, so it is also the default value.
        /// </summary>
        public enum MessageType
        {
            SwitchToMain,
            SettingsChanged
        }
    }
}
