// Stand-in for the game's server: the console program that runs the master list and its rooms on this machine.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Runs the master list on the port of the URL ("host:port") and each room on its own port,
	/// polling them on a thread of their own until stopped.
	/// </summary>
	public class ServerMain
	{
		private readonly string url;

		private readonly MasterList master = new MasterList();

		private readonly List<Room> rooms = new List<Room>();

		private Thread thread;

		private volatile bool running;

		public ServerMain(string url)
		{
			this.url = url;
		}

		public Room AddRoom(string name, int port, string password = "", int maxPlayers = 4, int maxSpectators = 2)
		{
			Room room = new Room(url, name, port, password, maxPlayers, maxSpectators);
			rooms.Add(room);
			master.Add(url.Substring(0, url.LastIndexOf(':') + 1) + port);
			return room;
		}

		public void Start()
		{
			master.Start(int.Parse(url.Substring(url.LastIndexOf(':') + 1)));
			foreach (Room room in rooms)
			{
				room.Start();
			}
			running = true;
			thread = new Thread(() =>
			{
				while (running)
				{
					master.Poll();
					rooms.ForEach(r => r.Poll());
					Thread.Sleep(5);
				}
			}) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			running = false;
			thread?.Join();
			master.Stop();
			rooms.ForEach(r => r.Stop());
		}

		/// <summary>
		/// GameServer URL ROOM...: each ROOM is "name,port[,password[,maxPlayers[,maxSpectators]]]".
		/// It runs until standard input ends.
		/// </summary>
		public static void Main(string[] args)
		{
			ServerMain server = new ServerMain(args.Length > 0 ? args[0] : "localhost:9050");
			for (int i = 1; i < args.Length; i++)
			{
				string[] part = args[i].Split(',');
				server.AddRoom(part[0], int.Parse(part[1]), part.Length > 2 ? part[2] : "",
					part.Length > 3 ? int.Parse(part[3]) : 4, part.Length > 4 ? int.Parse(part[4]) : 2);
			}
			server.Start();
			Console.WriteLine("serving " + string.Join(", ", args));
			while (Console.In.ReadLine() != null)
			{
			}
			server.Stop();
		}
	}
}
