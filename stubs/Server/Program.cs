// Stand-in for the game's server: its own small program on localhost (the port of the game's server_url), answering
// sync_localization.php (the strings of localization.json beside it), get_level_rating.php and set_level_rating.php
// (ratings kept in memory) and log_event.php (printed). Start: dotnet run --project stubs/Server [-- URL prefix]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class GameServer
{
	static readonly Dictionary<string, int> ratings = new Dictionary<string, int>();

	public static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://localhost:8377/";
		Start(prefix);
		Console.WriteLine("Game server stand-in listening on " + prefix);
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(string prefix)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(() =>
		{
			while (listener.IsListening)
			{
				Answer(listener.GetContext());
			}
		}) { IsBackground = true }.Start();
		return listener;
	}

	static void Answer(HttpListenerContext context)
	{
		string body = new StreamReader(context.Request.InputStream).ReadToEnd();
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string[] pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
		{
			form[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : "");
		}
		string page = Path.GetFileName(context.Request.Url.AbsolutePath);
		Console.WriteLine(page + " " + string.Join(" ", form.Select(f => f.Key + "=" + f.Value)));

		string rating = form.GetValueOrDefault("user_id") + "/" + form.GetValueOrDefault("level_id");
		object answer = page switch
		{
			"sync_localization.php" => SyncLocalization(form),
			"get_level_rating.php" => new { error = 0, rating = ratings.GetValueOrDefault(rating) },
			"set_level_rating.php" => new { error = 0, rating = ratings[rating] = int.Parse(form["rating"]) },
			"log_event.php" => new { error = 0 },
			_ => null,
		};

		context.Response.StatusCode = answer == null ? 404 : 200;
		context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer)));
		context.Response.Close();
	}

	// Status 0 when the app has this version; else the strings of its language and English, and the version
	static object SyncLocalization(Dictionary<string, string> form)
	{
		JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "localization.json")));
		string version = (string)data["version"];
		if (form["last_sync"] == version)
		{
			return new { error = 0, status = 0 };
		}
		JsonNode[] items = data["items"].AsArray().Where(i => (string)i["language"] == form["language"] || (string)i["language"] == "en").ToArray();
		return new { error = 0, status = 1, last_sync = version, items };
	}
}
