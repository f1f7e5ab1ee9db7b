/*
 * Describes one import message by identifier, type and text. The two-argument constructor leaves
 * the text empty, so ImportMessageData.GetMessage yields only a space for each such message.
 */
using System;

namespace Steentoets.Data
{
    public class Message
    {
        public Message(string message, string messageid, MessageTypes type)
        {
            Type = type;
            MessageID = messageid;
            MessageString = message;
        }

        public Message(string messageid, MessageTypes type)
        {
            Type = type;
            MessageID = messageid;
            MessageString = "";
        }

        public MessageTypes Type { get; set; }

        public string MessageString { get; set; }

        public string MessageID { get; set; }
    }
}
