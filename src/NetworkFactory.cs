/*
 * Keeps the Photon connection to the game server and the helpers for the HTTP web API. Awake makes
 * the peer and Update services it each frame, so queued operations go out and incoming events
 * reach OnEvent. OnEvent passes each event to the delegate chain registered for its SubEventCode
 * in a static dictionary shared by all instances. Operations are packed into one parameter
 * dictionary under Photon operation code 0. The web helpers are coroutines that send a request and
 * wait for it, then hand the body to a callback or show an error through 小提示视图.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ExitGames.Client.Photon;
using Hope.Common.Code;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The game server connection (Photon) and the web API helpers. Operations go out through
/// SendOperationEvent; server events reach the handlers added with AddSubEventListener for their
/// code.
/// </summary>
public class NetworkFactory : MonoBehaviour, IPhotonPeerListener
{
    public static NetworkFactory Instance;
    /// <summary>
    /// Starts as Disconnected, the enum's zero value, until Connect sets Connecting.
    /// </summary>
    public static ClientDefineStatusCode StatusCode;

    static readonly Dictionary<SubEventCode, Action<EventData>> listeners = new Dictionary<SubEventCode, Action<EventData>>();
    PhotonPeer peer;

    void Awake()
    {
        Instance = this;
        peer = new PhotonPeer(this, ConnectionProtocol.Udp);
    }

    void Update()
    {
        peer.Service();
    }

    public void Connect(string url)
    {
        StatusCode = ClientDefineStatusCode.Connecting;
        peer.Connect(url, "Game");
    }

    public void Disconnect()
    {
        peer.Disconnect();
    }

    public static void AddSubEventListener(SubEventCode code, Action<EventData> handler)
    {
        listeners.TryGetValue(code, out var chain);
        // A missing code leaves chain null, and null plus the handler is the handler alone; adding
        // the same handler twice makes it run twice per event.
        listeners[code] = chain + handler;
    }

    public static void RemoveSubEventListener(SubEventCode code, Action<EventData> handler)
    {
        if (listeners.TryGetValue(code, out var chain))
        {
            // Removing the last handler leaves a null chain stored under the code, which OnEvent's
            // null check skips.
            listeners[code] = chain - handler;
        }
    }

    public static void SendOperationEvent(OperationEventCode code, params object[] args)
    {
        SendOperationEvent((short)code, args);
    }

    /// <summary>
    /// Parameter 0 is the operation code and the arguments follow from key 1 in order.
    /// </summary>
    public static void SendOperationEvent(short code, params object[] args)
    {
        var parameters = new Dictionary<byte, object> { { 0, code } };
        for (int i = 0; i < args.Length; i++)
        {
            // Arguments take keys 1, 2, … in order: SendOperationEvent(code, 5, "a") sends {0:
            // code, 1: 5, 2: "a"}.
            parameters[(byte)(i + 1)] = args[i];
        }
        // The Photon operation code is always 0; the game's own operation travels in parameter 0,
        // sent reliably.
        Instance.peer.SendOperation(0, parameters, SendOptions.SendReliable);
    }

    /// <summary>
    /// Hands a finished web request's body to onSuccess. An error shows errorMessage, except 401,
    /// which refreshes the login token.
    /// </summary>
    public static void PostRequest(UnityWebRequest request, string errorMessage, Action<string> onSuccess)
    {
        if (request.isNetworkError || request.isHttpError)
        {
            // A 401 refreshes the token only when the login view exists; without it the 401 falls
            // through to the error message like any other failure.
            if (request.responseCode == 401 && 游戏登录视图.Instance != null)
            {
                游戏登录视图.Instance.StartCoroutine(游戏登录视图.Instance.RefreshToken());
                return;
            }
            小提示视图.ShowMessage(errorMessage);
            return;
        }
        onSuccess(request.downloadHandler.text);
    }

    public static IEnumerator SendHttpPost(string path, string errorMessage, Dictionary<string, string> data, Action<string> onSuccess)
    {
        var body = new DiscuzRequestObject();
        body.data = new DiscuzRequestObject.Data();
        body.data.attributes = data;
        using (var www = new UnityWebRequest(JavaManager.ApiHost + "/api/" + path, "POST"))
        {
            www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            yield return www.SendWebRequest();
            // PostRequest runs after the wait and inside the using, so the response is read before
            // the request is disposed.
            PostRequest(www, errorMessage, onSuccess);
        }
    }

    public static IEnumerator SendHttpGet(string url, string errorMessage, Action<string> onSuccess)
    {
        using (var www = UnityWebRequest.Get(url))
        {
            // The token is read from PlayerPrefs on each call, so a refreshed token is used by the
            // next request.
            www.SetRequestHeader("Authorization", "Bearer " + PlayerPrefs.GetString("Token"));
            www.SetRequestHeader("Accept", "application/json");
            yield return www.SendWebRequest();
            PostRequest(www, errorMessage, onSuccess);
        }
    }

    public void OnEvent(EventData eventData)
    {
        if (listeners.TryGetValue((SubEventCode)eventData.Code, out var chain))
        {
            chain?.Invoke(eventData);
        }
    }

    public void OnStatusChanged(ExitGames.Client.Photon.StatusCode statusCode)
    {
        // Only StatusCode.Connect counts as connected; every other Photon status, errors included,
        // maps to Disconnected.
        StatusCode = statusCode == ExitGames.Client.Photon.StatusCode.Connect ? ClientDefineStatusCode.Connected : ClientDefineStatusCode.Disconnected;
        Debug.LogFormat("网络状态:{0}", StatusCode);
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// The JSON body the web API takes: {"data": {"attributes": {...}}}.
    /// </summary>
    public class DiscuzRequestObject
    {
        public Data data;

        public class Data
        {
            public Dictionary<string, string> attributes;
        }
    }
}
