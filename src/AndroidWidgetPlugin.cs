/*
 * A lazily created single wrapper that passes a character index to the static Java method
 * addCannedBoy on an Android service class.
 */
using UnityEngine;

public class AndroidWidgetPlugin {
	private static AndroidWidgetPlugin _instance;
	private AndroidJavaClass pluginClass;

	public AndroidWidgetPlugin() {
		pluginClass = new AndroidJavaClass("com.util.cannedboy.CannedBoyService");
	}
	
	public static AndroidWidgetPlugin Instance {
		get {
			if (_instance == null) {
				_instance = new AndroidWidgetPlugin();
			}
			return _instance;
		}
	}
	
	public void addWidgetCharecter(int chIndex) {
		if (pluginClass != null) {
			pluginClass.CallStatic("addCannedBoy", chIndex);
		}
	}
}
