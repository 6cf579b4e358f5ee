// Stand-in for ootii (com.ootii.Messages): IMessage and MessageDispatcher, which hands each message to the listeners of its type.
using System;
using System.Collections.Generic;

namespace com.ootii.Messages
{
	public interface IMessage
	{
		string Type { get; set; }
		object Sender { get; set; }
		object Data { get; set; }
		bool IsHandled { get; set; }
	}

	public class Message : IMessage
	{
		public string Type { get; set; }
		public object Sender { get; set; }
		public object Data { get; set; }
		public bool IsHandled { get; set; }
	}

	public static class MessageDispatcher
	{
		static readonly Dictionary<string, List<Action<IMessage>>> listeners = new Dictionary<string, List<Action<IMessage>>>();

		public static void AddListener(string rMessageType, Action<IMessage> rHandler)
		{
			List<Action<IMessage>> list;
			if (!listeners.TryGetValue(rMessageType, out list)) listeners[rMessageType] = list = new List<Action<IMessage>>();
			if (!list.Contains(rHandler)) list.Add(rHandler);
		}

		public static void RemoveListener(string rMessageType, Action<IMessage> rHandler)
		{
			List<Action<IMessage>> list;
			if (listeners.TryGetValue(rMessageType, out list)) list.Remove(rHandler);
		}

		// Delivers the message now to each listener of its type.
		public static void SendMessage(string rType, object rData = null)
		{
			List<Action<IMessage>> list;
			if (!listeners.TryGetValue(rType, out list)) return;
			var msg = new Message { Type = rType, Data = rData };
			foreach (var h in list.ToArray()) h(msg);
		}
	}
}
