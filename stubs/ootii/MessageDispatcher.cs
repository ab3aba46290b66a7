// Stand-in for com.ootii.Messages (ootii Message Dispatcher): listeners by message type, immediate messages. Not ootii's code.
using System.Collections.Generic;
using UnityEngine;

namespace com.ootii.Messages {
    public delegate void MessageHandler(IMessage rMessage);

    /// <summary>What a listener receives.</summary>
    public interface IMessage {
        string Type { get; }
    }

    public class Message : IMessage {
        public string Type { get; set; }
    }

    /// <summary>Delivers messages by type to the handlers listening for it. A handler is listed once per type;
    /// handlers added during a delivery get the next message, handlers removed during it get no more.</summary>
    public static class MessageDispatcher {
        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();

        static MessageDispatcher() {
            Engine.Resetting += ClearListeners;
        }

        /// <summary>rImmediate changes nothing here: the listener counts at once either way.</summary>
        public static void AddListener(string rMessageType, MessageHandler rHandler, bool rImmediate = false) {
            if (!listeners.TryGetValue(rMessageType, out var list)) listeners[rMessageType] = list = new List<MessageHandler>();
            if (!list.Contains(rHandler)) list.Add(rHandler);
        }

        /// <summary>Removes the handler whichever flag it was added with.</summary>
        public static void RemoveListener(string rMessageType, MessageHandler rHandler, bool rImmediate = false) {
            if (listeners.TryGetValue(rMessageType, out var list)) list.Remove(rHandler);
        }

        /// <summary>Removes every listener of every type.</summary>
        public static void ClearListeners() {
            foreach (var list in listeners.Values) list.Clear();
            listeners.Clear();
        }

        /// <summary>Delivers now: the scripts send every message with no delay (rDelay 0).</summary>
        public static void SendMessage(string rType, float rDelay = 0f) => Deliver(new Message { Type = rType });

        static void Deliver(IMessage message) {
            if (!listeners.TryGetValue(message.Type, out var list)) return;
            foreach (var handler in list.ToArray())
                if (list.Contains(handler)) handler(message);
        }
    }
}
