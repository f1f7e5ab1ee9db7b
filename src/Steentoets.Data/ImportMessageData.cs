/*
 * Collects import messages in a list that is created on the first AddMessage. Callers can read all
 * messages or join the texts of one message type. Until a message is added, both readers return
 * empty results instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steentoets.Data
{
    public class ImportMessageData
    {
        private List<Message> messages;

        public IEnumerable<Message> GetMessages()
        {
            return messages ?? new List<Message>();
        }

        public void AddMessage(Message message)
        {
            if (messages == null)
            {
                messages = new List<Message>();
            }

            messages.Add(message);
        }

        public string GetMessage(MessageTypes messagetype)
        {
            var returnString = string.Empty;

            if (messages == null)
            {
                return returnString;
            }

            var currentMessages = messages.Where(message => messagetype == message.Type);

            foreach (var message in currentMessages)
            {
                // Each matching text gets a trailing space, so the texts "a" and "b" give "a b ",
                // and no match gives an empty string.
                returnString += message.MessageString + " ";
            }

            return returnString;
        }
    }
}
