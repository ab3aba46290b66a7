// Stand-in for com.ootii.Messages (ootii Message Dispatcher): listeners by message type, immediate and delayed messages. Not ootii's code.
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
    /// handlers added during a delivery get the next message, handlers removed during it get no more.
    /// Delayed messages are delivered on the engine's LateTick once Time.time reaches their time.</summary>
    public static class MessageDispatcher {
        static readonly Dictionary<string, List<MessageHandler>> listeners = new Dictionary<string, List<MessageHandler>>();
        static readonly List<KeyValuePair<float, IMessage>> pending = new List<KeyValuePair<float, IMessage>>();

        static MessageDispatcher() {
            Engine.LateTick += DeliverDue;
            Engine.Resetting += () => { ClearListeners(); pending.Clear(); };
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

        /// <summary>Removes every listener of every type (messages still waiting stay).</summary>
        public static void ClearListeners() {
            foreach (var list in listeners.Values) list.Clear();
            listeners.Clear();
        }

        /// <summary>Delivers now when rDelay is 0 or less, else after rDelay seconds of game time.</summary>
        public static void SendMessage(string rType, float rDelay = 0f) {
            var message = new Message { Type = rType };
            if (rDelay <= 0f) { Deliver(message); return; }
            float due = Time.time + rDelay;
            int i = pending.Count;
            while (i > 0 && pending[i - 1].Key > due) i--;
            pending.Insert(i, new KeyValuePair<float, IMessage>(due, message));
        }

        static void Deliver(IMessage message) {
            if (!listeners.TryGetValue(message.Type, out var list)) return;
            foreach (var handler in list.ToArray())
                if (list.Contains(handler)) handler(message);
        }

        static void DeliverDue() {
            float now = Time.time;
            while (pending.Count > 0 && pending[0].Key <= now) {
                IMessage message = pending[0].Value;
                pending.RemoveAt(0);
                Deliver(message);
            }
        }
    }
}
