/*
 * Serializes messages to bytes, deserializes bytes or text into a type given at run time, and
 * splits raw data into integer-keyed strings.
 */
using System;
using System.Collections.Generic;
using Indigo.Network.Shared;

namespace Minonix.Network.Models
{
	public interface IMessageSerializer
	{
		object Deserialize(byte[] data, Type type);
		object Deserialize(string data, Type type);
		byte[] Serialize(IMessage data);
		IList<KeyValuePair<int, string>> ParseMessages(byte[] data);
	}
}
