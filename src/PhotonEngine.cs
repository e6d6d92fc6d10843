/*
 * Owns the single Photon connection and routes server traffic to per-code handlers. Request and
 * BaseEvent components register themselves in two dictionaries keyed by OperationCode and
 * EventCode. Responses and events delivered through Service are dispatched to whichever handler
 * holds that code. The first instance persists across scenes and later copies destroy themselves,
 * so the static peer and _Instance stay shared.
 */
using Common;
using Common.Tools;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using UnityEngine;

public class PhotonEngine : MonoBehaviour, IPhotonPeerListener
{
    public static PhotonEngine _Instance;
    public string serverAddress = "203.0.113.10:5055";
    /// <summary>
    /// One handler per code: Dictionary.Add throws if a second Request or BaseEvent registers a
    /// code already held.
    /// </summary>
    private Dictionary<OperationCode, Request> RequestDic = new Dictionary<OperationCode, Request>();
    private Dictionary<EventCode, BaseEvent> EventDic = new Dictionary<EventCode, BaseEvent>();
    private static PhotonPeer peer;
    public static PhotonPeer Peer
    {
        get
        {
            return peer;
        }
    }

    void Awake()
    {
        // Awake runs before any scene object's Start, so _Instance is set by the time handlers
        // register.
        if (_Instance == null)
        {
            _Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (_Instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    void Start()
    {
        // UDP connection to the configured address and server application name; Connect only
        // starts the handshake, and the outcome is reported to OnStatusChanged.
        peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        //连接服务器
        peer.Connect(serverAddress, "ChairServer");
    }
    void Update()
    {
        //你必须定时更新
        peer.Service();
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Debug.Log("DebugReturn : " + level + message);
    }
    #region OnEvent
    //服务端给客户端发来信息后都是OnEvent();
    public void OnEvent(EventData eventData)
    {
        EventCode eventCode = (EventCode)eventData.Code;
        DictTool.GetValue<EventCode, BaseEvent>(EventDic, eventCode).OnEvent(eventData);
    }
    #endregion
    #region Operation
    /// <summary>
    /// 当服务器给请求处理后的响应信息时会调用此函数
    /// </summary>
    /// <param name="operationResponse">服务器对请求处理后响应信息</param>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        OperationCode opCode = (OperationCode)operationResponse.OperationCode;
        Request request = null;
        // Responses whose code has no registered Request are logged as errors rather than thrown.
        if (RequestDic.TryGetValue(opCode, out request))
        {
            request.OnOperationResponse(operationResponse);
        }
        else
        {
            Debug.LogError("没找到对应响应处理对象");
        }
    }
    #endregion

    public void OnStatusChanged(StatusCode statusCode)
    {
        Debug.Log(statusCode);
    }

    #region Request
    /// <summary>
    /// 添加Request类
    /// </summary>
    /// <param name="request"></param>
    public void AddRequest(Request request)
    {
        RequestDic.Add(request.OpCode, request);
    }

    /// <summary>
    /// 移除Request类
    /// </summary>
    /// <param name="request"></param>
    public void RemoveRequest(Request request)
    {
        RequestDic.Remove(request.OpCode);
    }
    #endregion

    #region Event
    /// <summary>
    /// 添加Event类
    /// </summary>
    /// <param name="baseEvent"></param>
    public void AddEvent(BaseEvent baseEvent)
    {
        EventDic.Add(baseEvent.EventCode, baseEvent);
    }

    /// <summary>
    /// 移除Event类
    /// </summary>
    /// <param name="baseEvent"></param>
    public void RemoveEvent(BaseEvent baseEvent)
    {
        // Removal is by code alone, so it drops whichever handler is registered under that code.
        EventDic.Remove(baseEvent.EventCode);
    }
    #endregion
}
