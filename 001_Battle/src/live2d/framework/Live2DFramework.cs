/*
 * Holds one static IPlatformManager for the whole process; getPlatformManager returns null until
 * setPlatformManager has run.
 */
using live2d.framework;
using live2d;

namespace live2d.framework {
	// Live2Dフレームワークのコード
	public class Live2DFramework{
		private static IPlatformManager platformManager;
		

		public static IPlatformManager getPlatformManager(){
			return platformManager;
		}

		public static void  setPlatformManager(IPlatformManager platformManager){
			Live2DFramework.platformManager = platformManager;
		}
		

	}
}
