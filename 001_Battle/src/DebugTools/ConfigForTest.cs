/*
 * Holds fixed test connection settings: a user id, a host address, a port and a flag.
 */
using UnityEngine;

namespace DebugTools {
	public class ConfigForTest
{
		public  const string UID = "1021";
		public  const string HOST = "127.0.0.1";
		public const int PORT = 8001;
		public const bool IS_SECRET = true;
	}
}
