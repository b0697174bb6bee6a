/*
 * Keeps one persistent manager that opens a relay session and a direct lobby connection, tracks
 * the connection state and ticks both sessions at a set rate. The connect methods create the
 * sessions and set the state to connecting. OnSessionEstablished marks the state connected and
 * takes the tick rate from the host's packet rate. Shutdown disposes both sessions and returns the
 * state to idle, which stops Update from ticking.
 */
using CHNet;
using CHNet.Core;
using UnityEngine;

public class CHNetManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by the first instance to run Awake.
    /// </summary>
    public static CHNetManager Instance;
    private RelaySession relaySession = null;
    private NetworkLobbyController lobby = null;
    public const byte DeliveryMode = 4;
    private float tickTimer = 0f;
    private ConnectionState CONNECTION_STATE = ConnectionState.IDLE;
    /// <summary>
    /// Seconds between ticks; the default of 1/30 is about 0.033 s, or 30 ticks per second.
    /// </summary>
    private float tickRate = 1f / 30f;

    public bool BeginConnect(string ip, ushort port, bool isDedicated)
    {
        ConnectRequest args = new();
        args.SetSpectator(isDedicated);
        args.SetAddress(ip);
        args.SetPort(port);
        return ConnectDirect(args);
    }
    public void OnSessionEstablished(SendRateOptions args)
    {
        CONNECTION_STATE = ConnectionState.CONNECTED;
        // For example, 20 packets per second gives 0.05 s; zero would give infinity, so Update
        // would never tick.
        tickRate = 1f / args.PacketsPerSecond;
        DiscordController.Instance.OnHostSettingsRead();
    }
    public bool IsDisconnected => CONNECTION_STATE == ConnectionState.IDLE;
    public string ServerUrl => GlobalVariables.Instance.ServerUrl;
    public bool IsSessionReady => IsConnected && NetworkLobbyController.Instance.IsHost;
    public bool ConnectOrShutdown(ConnectRequest args)
    {
        // Short-circuit: the direct connection is only tried if the relay connects, and either
        // failure tears both down.
        if (ConnectRelaySecure(args) && ConnectDirect(args)) return true;
        Shutdown();
        return false;
    }
    private void Awake()
    {
        if (Instance != null)
        {
            // Removes only this component, not its GameObject.
            Destroy(this);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    private void Update()
    {
        if (CONNECTION_STATE == ConnectionState.IDLE) return;
        tickTimer += Time.deltaTime;
        if (tickTimer >= tickRate)
        {
            if (relaySession != null) relaySession.Tick();
            if (lobby != null) lobby.Tick();
            // Resetting to zero drops leftover time, so at most one tick runs per frame.
            tickTimer = 0f;
        }
    }
    public bool ConnectRelaySecure(ConnectRequest args)
    {
        if (relaySession != null && relaySession.IsOpen())
            return false;
        RequestBuilder settings = RequestFactory.Create();
        settings.SetMode(4);
        settings.SetServerUrl(ServerUrl);
        settings.SetAddress(args.GetAddress());
        settings.SetPort(args.GetPort());
        DiskCache cache = new(Application.temporaryCachePath);
        relaySession = new(settings, args, cache);
        return relaySession.Connect();
    }
    public bool IsConnecting => CONNECTION_STATE == ConnectionState.CONNECTING;
    public void SetDirectRate(ushort newPPS)
    {
        tickRate = 1f / newPPS;
    }
    public bool IsConnected => CONNECTION_STATE == ConnectionState.CONNECTED;
    public bool IsRelayConnected => relaySession != null && relaySession.IsOpen();
    private void OnApplicationQuit()
    {
        Shutdown();
    }
    public void Shutdown()
    {
        if (relaySession != null)
        {
            relaySession.DisposeSocket();
            relaySession = null;
        }

        if (lobby != null)
        {
            lobby.DisposeSocket();
            lobby = null;
        }

        CONNECTION_STATE = ConnectionState.IDLE;
    }
    public bool ConnectDirect(ConnectRequest args)
    {
        if (lobby != null && lobby.IsOpen())
            return false;
        lobby = new NetworkLobbyController(args);
        // Set before joining; on failure, Shutdown clears the lobby and restores the idle state.
        CONNECTION_STATE = ConnectionState.CONNECTING;
        if (lobby.TryJoinRoom())
            return true;
        Shutdown();
        return false;
    }
}
