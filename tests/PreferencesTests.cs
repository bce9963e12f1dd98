/*
 * Tests how preferences persist, reset and check connectivity. The persistence test runs the built
 * program twice as separate processes on one settings file, which `PLAYERPREFS_PATH` names.
 * Commands are piped to each process's standard input, and its output is read back. The reset test
 * sets values through the program's own commands. The availability test points web requests at a
 * local proxy that answers or is absent.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PreferencesTests : Scene {
	[Fact]
	public void EveryValueLastsToTheNextStart () {
		string file = Path.GetTempFileName ();
		// Each public instance property gets its own value by position: the first gets 2, the
		// second 3, and so on.
		string[] names = typeof (Preferences).GetProperties (BindingFlags.Public | BindingFlags.Instance).Select (p => p.Name).ToArray ();
		Play (file, string.Join ("\n", names.Select ((name, i) => "pref " + name + " " + (i + 2))));
		// The second run shares only the file with the first, so the values shown can come only
		// from what the first run saved.
		string[] shown = Play (file, "show").Split ('\n');
		for (int i = 0; i < names.Length; i++) {
			Assert.Contains (names [i] + " " + (i + 2), shown);
		}
	}

	static string Play (string prefs, string input) {
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", "Play.dll") { RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment ["PLAYERPREFS_PATH"] = prefs;
		using (Process play = Process.Start (start)) {
			play.StandardInput.Write (input);
			// Closing input marks the end of the commands, so the program can finish and
			// `ReadToEnd` can return.
			play.StandardInput.Close ();
			return play.StandardOutput.ReadToEnd ();
		}
	}

	[Fact]
	public void ResetGivesTheDefaults () {
		// Non-default values are set first, so each assertion after `Reset` shows a value that was
		// actually restored.
		Run ("pref Coins 70", "pref Level 3", "pref Itemselected 2", "pref UnlockedItems 1,2");
		Preferences.Instance.Reset ();
		Assert.Equal (0, Preferences.Instance.Coins);
		Assert.Equal (1, Preferences.Instance.Level);
		Assert.Equal (0, Preferences.Instance.Itemselected);
		Assert.Equal ("0", Preferences.Instance.UnlockedItems);
	}

	[Fact]
	public void ConnectivityFollowsReachability () {
		Assert.Equal (Application.internetReachability != NetworkReachability.NotReachable, Preferences.Instance.CheckInternetConnectivity ());
	}

	// The request goes through a proxy on this machine that answers 200, or that is not there.
	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void InternetIsAvailableOnlyWhenTheRequestIsAnswered (bool answered) {
		TcpListener listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		// Port 0 lets the system choose a free port, and the proxy is aimed at whichever port was
		// bound.
		WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		if (!answered) {
			// With the listener stopped, the proxy connection is refused, so no answer arrives.
			listener.Stop ();
		}
		Task.Run (() => {
			using (TcpClient client = listener.AcceptTcpClient ()) {
				StreamReader request = new StreamReader (client.GetStream ());
				// The request's header lines are read up to the blank line that ends them before
				// the reply is sent.
				while (!string.IsNullOrEmpty (request.ReadLine ())) {
				}
				client.GetStream ().Write (Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
			}
		});
		Assert.Equal (answered, Preferences.Instance.IsInternetAvailable ());
		listener.Stop ();
	}
}
