// The start: plays the Unity player's part. It loads the first scene (01_Title unless another name is
// given; a test screen once the title has loaded the save), runs the frame loop at 30 frames a
// second, and takes each typed line as the player's key, text or tap (Device); after the frame that
// follows, it prints what the screen shows.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
	const float FRAME_TIME = 1f / 30f;

	static void Main(string[] args)
	{
		ConcurrentQueue<string> queueLine = new ConcurrentQueue<string>();
		new Thread(() => { string strLine; while ((strLine = Console.ReadLine()) != null) queueLine.Enqueue(strLine.Trim()); queueLine.Enqueue(null); }) { IsBackground = true }.Start();
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; queueLine.Enqueue(null); };

		Engine.SceneLoader = Scenes.Load;
		Engine.Prefabs = Assets.Load;
		string strScene = args.Length > 0 ? args[0] : "01_Title";
		bool bTestScreen = Scenes.TestScreens.Contains(strScene);
		SceneManager.LoadScene(bTestScreen ? "01_Title" : strScene);
		Stopwatch watch = Stopwatch.StartNew();
		while (!Engine.IsQuitting)
		{
			string strLine;
			bool bShow = false;
			while (queueLine.TryDequeue(out strLine))
			{
				if (strLine == null)
				{
					// Leaving the program pauses the game before it quits, as the device does.
					Engine.Pause(true);
					Application.Quit();
				}
				else if (strLine.Length > 0 && Device.Type(strLine) is string strMissing)
					Console.WriteLine(strMissing);
				bShow = true;
			}
			if (Engine.IsQuitting)
				break;
			Device.Frame(FRAME_TIME);
			if (bTestScreen && UnitySingleton<PlayerGameInfo>.Instance.m_bTitleLoaded)
			{
				bTestScreen = false;
				SceneManager.LoadScene(strScene);
			}
			if (bShow)
				Console.WriteLine(Device.Screen());
			int nWait = (int)(Time.frameCount * FRAME_TIME * 1000 - watch.ElapsedMilliseconds);
			if (nWait > 0)
				Thread.Sleep(nWait);
		}
	}
}
