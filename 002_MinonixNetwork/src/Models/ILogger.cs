/*
 * Logging contract with separate calls for plain messages, debug output, warnings and exceptions.
 */
using System;

namespace Minonix.Network.Models
{
	public interface ILogger
	{
		void Log(string message);
		void Debug(string message);
		void Warning(string message);
		void Exception(Exception exception);
	}
}
