using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

/// <summary> Runs the built host in its own process, as a person does, with a prefs file of the test's own. </summary>
static class Game
{
	public static string NewPrefs(string json = null)
	{
		var path = Path.Combine(Path.GetTempPath(), "mirror-test-" + Guid.NewGuid().ToString("N") + ".json");
		if (json != null) File.WriteAllText(path, json);
		return path;
	}

	public static Newtonsoft.Json.Linq.JObject Read(string prefs) { return Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(prefs)); }

	/// <summary> Yesterday or another day, in the invariant format the game stores dates in. </summary>
	public static string Date(int days) { return DateTime.Now.AddDays(days).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo); }

	public static string Run(string prefs, string commands, params string[] options)
	{
		var start = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true,
			StandardInputEncoding = new UTF8Encoding(false), StandardOutputEncoding = Encoding.UTF8,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(prefs);
		foreach (var option in options) start.ArgumentList.Add(option);
		using (var process = Process.Start(start))
		{
			process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(60000));
			Assert.DoesNotContain("exception:", output);
			return output;
		}
	}

	/// <summary> Starts on the prefs, grants the camera and goes on from the title with the commands. </summary>
	public static string Play(string prefs, string commands, params string[] options)
	{
		return Run(prefs, "dialog yes; allow; " + commands, options);
	}

	/// <summary> The output up to the first place of the marker. </summary>
	public static string Before(this string output, string marker)
	{
		var at = output.IndexOf(marker, StringComparison.Ordinal);
		Assert.True(at >= 0, "missing: " + marker);
		return output.Substring(0, at);
	}

	/// <summary> The output after the first place of the marker. </summary>
	public static string After(this string output, string marker)
	{
		var at = output.IndexOf(marker, StringComparison.Ordinal);
		Assert.True(at >= 0, "missing: " + marker);
		return output.Substring(at + marker.Length);
	}
}
