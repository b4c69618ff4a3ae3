// Stand-in of the game's online records server: an HttpListener on a free loopback port that keeps the
// records in memory. .../bat_insertRecord.php keeps a record above 0 for its levelId; .../getRecord.php
// and .../bat_getRecord.php answer the lowest record kept for the levelId, or 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class RecordsServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, List<float>> records = new Dictionary<string, List<float>>();

	/// <summary>host:port, for the setting WWW_HOST.</summary>
	public readonly string Host;

	public RecordsServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Host = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://" + Host + "/");
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			var context = await listener.GetContextAsync();
			var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
			string path = context.Request.Url.AbsolutePath, level = form["levelId"] ?? "", answer;
			lock (records)
			{
				if (path.EndsWith("/bat_insertRecord.php"))
				{
					float.TryParse(form["record"], NumberStyles.Float, CultureInfo.InvariantCulture, out float record);
					if (record > 0)
					{
						if (!records.ContainsKey(level))
							records[level] = new List<float>();
						records[level].Add(record);
					}
					answer = "ok";
				}
				else if (path.EndsWith("getRecord.php"))
					answer = records.TryGetValue(level, out var kept) ? kept.Min().ToString(CultureInfo.InvariantCulture) : "0";
				else
				{
					context.Response.StatusCode = 404;
					answer = "";
				}
			}
			var body = Encoding.UTF8.GetBytes(answer);
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}
}
