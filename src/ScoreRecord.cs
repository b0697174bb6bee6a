/*
 * Collects the outcome of one played song (song identity, score, stars, speed, difficulty, time
 * and per-player records) and serialises it with BinaryWriter. The constructor fixes the player
 * count and screenshot folder, LoadFromSong or LoadFromSongRaw fills the song fields, and
 * AddPlayer appends players. These steps must come before WriteTo, since BinaryWriter rejects null
 * strings. CaptureScreenshot renders the main camera, embeds the serialised bytes in the image's
 * pixels and saves it as a PNG.
 */
using UnityEngine;
internal class ScoreRecord
{
    private string gameVersion;
    private string songChecksum;
    private string songName;
    private string artist;
    private string charter;
    private int score;
    private Difficulty difficulty;
    private System.DateTime timestamp;
    private int stars;
    private int songSpeed;
    private int playerCount;
    private System.Collections.Generic.List<PlayerRecord> players;
    private string screenshotFolder;
    /// <summary>
    /// Full path of the last PNG written by CaptureScreenshot; null until then.
    /// </summary>
    public string SavedFilePath;
    public byte[] ToBytes()
    {
        using (System.IO.MemoryStream a = new System.IO.MemoryStream())
        {
            using (System.IO.BinaryWriter b = new System.IO.BinaryWriter(a))
            {
                // Disposing the writer flushes it before ToArray reads the stream.
                WriteTo(b);
            }
            return a.ToArray();
        }
    }
    public void ClearPlayers()
    {
        players.Clear();
    }
    public void AddPlayer(PlayerSlot playerSlot, StrikeCore.PlayerStats stats)
    {
        PlayerRecord a = new PlayerRecord();
        a.CaptureFrom(playerSlot, stats);
        players.Add(a);
    }
    public void WriteTo(System.IO.BinaryWriter writer)
    {
        // The field order here is the binary layout: version, five strings, score, difficulty as
        // int, the timestamp as a 64-bit ToBinary value, stars, speed, player count, then each
        // player's block.
        writer.Write(formatVersion);
        writer.Write(gameVersion);
        writer.Write(songChecksum);
        writer.Write(songName);
        writer.Write(artist);
        writer.Write(charter);
        writer.Write(score);
        writer.Write((int)difficulty);
        writer.Write(timestamp.ToBinary());
        writer.Write(stars);
        writer.Write(songSpeed);
        // This is the constructor's count, not players.Count, so the list must hold that many
        // records for the count to describe the blocks that follow.
        writer.Write(playerCount);
        foreach (PlayerRecord b in players)
        {
            b.WriteTo(writer);
        }
    }
    private int formatVersion = 6;
    public ScoreRecord(int playerCount)
    {
        this.playerCount = playerCount;
        players = new System.Collections.Generic.List<PlayerRecord>(playerCount);
        screenshotFolder = GlobalVariables.Instance.ScreenshotsPath;
    }
    public void Reset()
    {
        players.Clear();
    }
    public void LoadFromSong(SongEntry song, int score, int stars, int songSpeed)
    {
        gameVersion = GlobalVariables.Instance.GameVersion;
        difficulty = GlobalVariables.Instance.CurrentDifficulty;
        songChecksum = song.GetChecksumString();
        songName = song.GetDisplayName().GetCleanText();
        artist = song.Artist.GetCleanText();
        charter = song.Charter.RawText;
        this.score = score;
        this.stars = stars;
        this.songSpeed = songSpeed;
        // Stored in UTC; CaptureScreenshot converts back to local time for the file name.
        timestamp = System.DateTime.Now.ToUniversalTime();
    }
    public Texture2D CaptureScreenshot()
    {
        int num = 1920;
        int num2 = 1080;
        Camera main = Camera.main;
        // ReadPixels copies from RenderTexture.active, so the camera renders into this temporary
        // target, which is made active before reading.
        RenderTexture temporary = RenderTexture.GetTemporary(num, num2, 24);
        Texture2D texture2D = new Texture2D(num, num2, UnityEngine.Experimental.Rendering.GraphicsFormat.R8G8B8A8_SRGB, UnityEngine.Experimental.Rendering.TextureCreationFlags.None);
        main.targetTexture = temporary;
        main.ResetAspect();
        foreach (ScaleWorldSpaceCanvas item in Object.FindObjectsOfType<ScaleWorldSpaceCanvas>())
        {
            item.RefreshWorldSpace();
        }
        // Canvases are refreshed and updated after the aspect reset so this single render includes
        // current UI.
        Canvas.ForceUpdateCanvases();
        main.Render();
        RenderTexture.active = temporary;
        texture2D.ReadPixels(new Rect(0f, 0f, num, num2), 0, 0);
        // Restoring the target, active texture and aspect returns the camera to normal rendering
        // before the temporary is released.
        main.targetTexture = null;
        RenderTexture.active = null;
        main.ResetAspect();
        RenderTexture.ReleaseTemporary(temporary);
        Color32[] pixels = texture2D.GetPixels32();
        // The serialised record, wrapped in HashedBlob, is written into the pixel colours, and
        // Apply uploads the changed pixels before PNG encoding.
        ColorBitDecoder.EmbedPayloadInColors(new HashedBlob(ToBytes()), ref pixels);
        texture2D.SetPixels32(pixels);
        texture2D.Apply();
        byte[] buffer = ImageConversion.EncodeToPNG(texture2D);
        // Fourteen digits from year to second; the sanitised name then has spaces turned into
        // hyphens.
        string text = timestamp.ToLocalTime().ToString("yyyyMMddHHmmss");
        string text2 = "clonehero-" + songName + "-" + text + ".png";
        string fileName = ChartLookup.SanitizeFileName(text2).Replace(" ", "-");
        text2 = System.IO.Path.Combine(screenshotFolder, fileName);
        SavedFilePath = text2;
        System.IO.File.WriteAllBytes(text2, buffer);
        return texture2D;
    }
    public void LoadFromSongRaw(SongEntry song, int score, int stars, int songSpeed)
    {
        gameVersion = GlobalVariables.Instance.GameVersion;
        difficulty = GlobalVariables.Instance.CurrentDifficulty;
        // Unlike LoadFromSong, this uses the checksum field and uncleaned name and artist text.
        songChecksum = song.checksumString;
        songName = song.Name.RawText;
        artist = song.Artist.RawText;
        charter = song.Charter.RawText;
        this.score = score;
        this.stars = stars;
        this.songSpeed = songSpeed;
        timestamp = System.DateTime.Now.ToUniversalTime();
    }
}
