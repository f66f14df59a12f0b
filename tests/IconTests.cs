/*
 * Runs the studio scene from a temporary working directory that holds a ships_icons folder,
 * presses the arrow keys and A, and checks the header of the written 2.png. The finally block
 * restores the working directory and deletes the temporary one.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class IconTests
{
	public IconTests() { TestHost.Fresh(); }

	[Fact]
	public void ThirdShipIsWrittenAsHalfScreenPng()
	{
		string cwd = Environment.CurrentDirectory;
		string dir = Path.Combine(Path.GetTempPath(), "icon-tests-" + Environment.ProcessId);
		Directory.CreateDirectory(Path.Combine(dir, "ships_icons"));
		Environment.CurrentDirectory = dir;
		try
		{
			TestHost.Load("studio");
			Host.PressKey(KeyCode.LeftArrow); Host.Frame();
			Host.PressKey(KeyCode.RightArrow); Host.Frame();
			Host.PressKey(KeyCode.RightArrow); Host.Frame();
			Host.PressKey(KeyCode.RightArrow); Host.Frame();
			Host.PressKey(KeyCode.A); Host.Frame();
			byte[] png = File.ReadAllBytes(Path.Combine(dir, "ships_icons", "2.png"));
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
			// split screen (no Pro licence): half the screen's width, its full height
			Assert.Equal(Screen.width / 2, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
			Assert.Equal(Screen.height, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
			Assert.Equal(1f, Time.timeScale);
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
			Directory.Delete(dir, true);
		}
	}
}
