// Stand-in for the Day7 SDK's Day7AdPlugin.AndroidInterface (the Android permission check): the
// permission is granted once requestPermission() has been called, and stays granted across
// starts through the file `Application.persistentDataPath/day7_permission`.
using System.IO;
using UnityEngine;

namespace Day7AdPlugin
{
	public static class AndroidInterface
	{
		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "day7_permission"); }
		}

		public static bool checkPermission()
		{
			return File.Exists(FilePath);
		}

		public static void requestPermission()
		{
			Debug.Log("Day7 requestPermission: granted");
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, "granted");
		}
	}
}
