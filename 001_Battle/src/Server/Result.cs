/*
 * Pairs a success flag with an error message for reporting outcomes.
 */
using UnityEngine;

namespace Server {
	public struct Result {

		public string error;
		public bool success;
		public Result(bool success, string error) {
			this.success = success;
			this.error = error;
		}
	}
}
