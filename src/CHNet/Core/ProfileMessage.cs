using LiteNetLib.Utils;

namespace CHNet.Core
{
	/// <summary>
	/// A player's profile, whole or as an update; the server stamps the player's slot. The profile
	/// travels as its name and controller type.
	/// </summary>
	public class ProfileMessage : NetMessage
	{
		public override HandlerId Id => HandlerId.Profile;

		public int PlayerIndex;

		public bool IsUpdate;

		public byte[] ProfileData;

		public void SetProfile(NetworkPlayer player)
		{
			IsUpdate = false;
			ProfileData = Encode(player);
		}

		public void SetProfileUpdate(NetworkPlayer player)
		{
			IsUpdate = true;
			ProfileData = Encode(player);
		}

		public void ApplyUpdate(NetworkPlayer player)
		{
			ReadInto(player, true);
		}

		/// <summary>
		/// The name always; the other settings only when remote profiles are used.
		/// </summary>
		public void ReadInto(NetworkPlayer player, bool useRemoteProfiles)
		{
			NetDataReader reader = new NetDataReader(ProfileData);
			player.playerName.CurrentValue = reader.GetString();
			int controllerType = reader.GetInt();
			if (useRemoteProfiles)
			{
				player.controllerType.CurrentValue = controllerType;
			}
		}

		private static byte[] Encode(NetworkPlayer player)
		{
			NetDataWriter writer = new NetDataWriter();
			writer.Put(player.playerName.CurrentValue);
			writer.Put(player.controllerType.CurrentValue);
			return writer.CopyData();
		}
	}
}
