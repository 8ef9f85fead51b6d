/*
 * Holds one shared serializer, logger and time adapter for the network code, reached through
 * Default. InstantiateContext must run before the getters, which return null until it does.
 */
namespace Minonix.Network.Models
{
	public class ContextManager
	{
		private IMessageSerializer _serializer;

		private ILogger _logger;

		private ITimeAdapter _timeAdapter;

		private static ContextManager _default;

		private ContextManager() {}

		public static ContextManager Default
		{
			get
			{
				// Created on first access; every later access returns that same instance.
				return _default ?? (_default = new ContextManager());
			}
		}

		public void InstantiateContext (IMessageSerializer serializer, ILogger logger, ITimeAdapter timeAdapter)
		{
			_serializer = serializer;
			_logger = logger;
			_timeAdapter = timeAdapter;
		}

		public IMessageSerializer GetSerializer()
		{
			return _serializer;
		}

		public ILogger GetLogger()
		{
			return _logger;
		}

		public ITimeAdapter GetTimeAdapter()
		{
			return _timeAdapter;
		}
	}
}
