/*
 * Carries one room's listing in a LiteNetLib packet. Write puts the fields in a fixed order, and
 * Read takes them back in that order and attaches the address the packet came from.
 */
using System.Net;
using LiteNetLib.Utils;
using StrikeCore;

namespace CHNet.Server
{
	/// <summary>
	/// One room as its server describes itself to the server list, and where it answered from.
	/// </summary>
	public class ServerEntry
	{
		public string ʾʴʸʻʻʻʾʼʺʾʽ;

		public GameMode ʲʺʸʼʴʾʺʴʵʻʶ;

		public int ʺʵʾˁʺʶʲʴʸʳʳ;

		public int ʺʲˀʺʳʹˀʶʾʻʽ;

		public int ʻʶʷʲʻʻʶʵʽʴˀ;

		public int ʽʹʹʷʴˁˀˀʳʻˀ;

		public bool ˁʻʻʵʳʺʼʾʼʸʼ;

		public bool ʼʹʶʺʸʸʹʻʵʴʺ;

		public IPEndPoint ʶʾʿʶʻʶʼʻʽʿʿ;

		/// <summary>
		/// The mode goes out as an int. The endpoint field is never written, because Read fills it
		/// from its from argument.
		/// </summary>
		public void Write(NetDataWriter writer)
		{
			writer.Put(ʾʴʸʻʻʻʾʼʺʾʽ);
			writer.Put((int)ʲʺʸʼʴʾʺʴʵʻʶ);
			writer.Put(ʺʵʾˁʺʶʲʴʸʳʳ);
			writer.Put(ʺʲˀʺʳʹˀʶʾʻʽ);
			writer.Put(ʻʶʷʲʻʻʶʵʽʴˀ);
			writer.Put(ʽʹʹʷʴˁˀˀʳʻˀ);
			writer.Put(ˁʻʻʵʳʺʼʾʼʸʼ);
			writer.Put(ʼʹʶʺʸʸʹʻʵʴʺ);
		}

		/// <summary>
		/// Reads in exactly Write's order, so adding, removing or reordering a field means editing
		/// both methods together. The mode number is cast to GameMode without any range check.
		/// </summary>
		public static ServerEntry Read(NetDataReader reader, IPEndPoint from)
		{
			return new ServerEntry
			{
				ʾʴʸʻʻʻʾʼʺʾʽ = reader.GetString(),
				ʲʺʸʼʴʾʺʴʵʻʶ = (GameMode)reader.GetInt(),
				ʺʵʾˁʺʶʲʴʸʳʳ = reader.GetInt(),
				ʺʲˀʺʳʹˀʶʾʻʽ = reader.GetInt(),
				ʻʶʷʲʻʻʶʵʽʴˀ = reader.GetInt(),
				ʽʹʹʷʴˁˀˀʳʻˀ = reader.GetInt(),
				ˁʻʻʵʳʺʼʾʼʸʼ = reader.GetBool(),
				ʼʹʶʺʸʸʹʻʵʴʺ = reader.GetBool(),
				ʶʾʿʶʻʶʼʻʽʿʿ = from
			};
		}
	}
}
