/*
 * Posts JSON requests to a REST server and keeps one flag, isTurnOnBundleUpdate, that says whether
 * asset bundle updates are allowed. IECheckChannelPromise is a coroutine that asks the server
 * about channelID and sets the flag from the reply, so callers must yield on it before reading the
 * flag. SendVersionInfo and SendPlayerData send their data without waiting and only log when a
 * reply arrives; player data goes out each time the component is enabled. All three requests are
 * built by CreateRequest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using MiniJSON;

namespace BundleHotFix
{
    public class AssetRestfulAPI : MonoBehaviour
    {
        /// <summary>
        /// Joined to each path suffix with no separator, so it must end with "/": a base ending in
        /// "/api/" gives "/api/channelControl/getPromise".
        /// </summary>
        public string apiServerAddr;
        public string channelID = string.Empty;
        public bool isTurnOnBundleUpdate;

        [Space(10)]
        public bool isTestModel;

        void Start()
        {
            // Clears any Inspector value, so updates stay off until a check turns them on.
            isTurnOnBundleUpdate = false;
        }

        public IEnumerator IECheckChannelPromise()
        {
            // Reset first, so a repeated check does not keep an earlier true while its request is
            // pending.
            isTurnOnBundleUpdate = false;

            Dictionary<string, string> UserDic = new Dictionary<string, string>();
            UserDic["channelID"] = channelID;

            HTTPRequest request = CreateRequest("channelControl/getPromise", UserDic);
            request.Send();
            // HTTPRequest is an enumerator that finishes when the request ends, so this suspends
            // until a reply or a failure; Send must be called before it.
            yield return StartCoroutine(request);
            // A failed request (no connection, timeout) finishes with no response: updates stay off.
            string result = request.Response != null ? request.Response.DataAsText : null;
            Debug.Log(result);
            Dictionary<string, object> resDic = Json.Deserialize(result) as Dictionary<string, object>;
            // Expects a JSON object whose isEnable value parses as a bool, such as "True" or
            // "false"; any other answer leaves updates off.
            bool isEnable = resDic != null && resDic.ContainsKey("isEnable") && bool.Parse(resDic["isEnable"].ToString());
            isTurnOnBundleUpdate = isEnable;

            // Test mode overrides the server's answer, even when the request failed.
            if (isTestModel)
            {
                isTurnOnBundleUpdate = true;
            }
        }

        public void SendVersionInfo()
        {
            Dictionary<string, string> UserDic = new Dictionary<string, string>();
            UserDic["uniID"] = SystemInfo.deviceUniqueIdentifier;
            UserDic["appVerCode"] = "1";
            UserDic["appVerName"] = "1.0.0";
            UserDic["resVerCode"] = SingletonBase<ResVersionData>.Instance.GetResVerCode().ToString();
            UserDic["resVerName"] = SingletonBase<ResVersionData>.Instance.GetResVerName();

            // Passing a callback selects the constructor that takes one; the reply body is not
            // read.
            HTTPRequest request = CreateRequest("versionInfoContorl/set", UserDic,
                (req, res) =>
                {
                    Debug.Log("send version info");
                }
            );
            request.Send();
        }

        void OnEnable()
        {
            // Runs on every enable, including the first, so player data is sent again each time.
            SendPlayerData();
        }

        public void SendPlayerData()
        {
            Dictionary<string, string> UserDic = new Dictionary<string, string>();
            UserDic["uniID"] = SystemInfo.deviceUniqueIdentifier;
            UserDic["playerData"] = SingletonBase<PlayerData>.Instance.GetStringData();

            HTTPRequest request = CreateRequest("playerDataContorl/setData", UserDic,
                (req, res) =>
                {
                    Debug.Log("update playerdata");
                }
            );
            request.Send();
        }

        /// <summary>
        /// Builds a POST request whose UTF-8 body is reqDic as a JSON object, e.g.
        /// {"channelID":"abc"}; both branches give POST. It is not sent: the caller calls Send.
        /// </summary>
        HTTPRequest CreateRequest(string suffixUri, Dictionary<string, string> reqDic, Action<HTTPRequest, HTTPResponse> callBack = null)
        {
            HTTPRequest request;
            if (callBack != null)
            {
                request = new HTTPRequest(new Uri(apiServerAddr + suffixUri), HTTPMethods.Post, callBack);
            }
            else
            {
                request = new HTTPRequest(new Uri(apiServerAddr + suffixUri));
                request.MethodType = HTTPMethods.Post;
            }

            request.AddHeader("Content-Type", "application/json");
            string sendJson = Json.Serialize(reqDic);
            request.RawData = Encoding.UTF8.GetBytes(sendJson);

            return request;
        }
    }
}
