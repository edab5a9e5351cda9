/*
 * Reads system parameters from the /api/sys endpoints, taking a fresh client from
 * AbstractContent.Current.restClient.NewInstance() on each call. Neither request sends a user
 * token; each sends a single query value. Each returns the server's reply unchanged, or a code
 * "400" reply with a Chinese and an English message when the client yields null.
 */
using Acr.UserDialogs;
using NorvaTra.Entities;
using NorvaTra.Query;
using Newtonsoft.Json;
using Plugin.XControlLib;
using Plugin.XControlLib.Interface;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorreNor.Implement
{
    public class SysInterfaceImp : LorreNor.Interface.ISysInterface
    {
        /// <summary>
        /// names is passed through unchanged as one query value, and the ParItemGroup lists are
        /// returned in the form the server sends them.
        /// </summary>
        public async Task<ResponseMessage<List<ParItemGroup>>> GetParList(string names)
        {
            var result = new ResponseMessage<List<ParItemGroup>>();
            string url = "/api/sys/getparlist";
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress(url);
            restClient.AddQueryString("names", names);
            ResponseMessage<List<ParItemGroup>> response_obj = await restClient.Get<ResponseMessage<List<ParItemGroup>>>();
            if (response_obj == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }
            return response_obj;
        }
        /// <summary>
        /// paramName is sent as one query value. There is no exception handling, so client errors
        /// reach the caller.
        /// </summary>
        public async Task<ResponseMessage<SystemParameterItem>> GetSystemParameter(string paramName)
        {
            var result = new ResponseMessage<SystemParameterItem>();
            string url = "/api/sys/parameter";
            var restClient = AbstractContent.Current.restClient.NewInstance();
            restClient.SetAddress(url);
            restClient.AddQueryString("paramName", paramName);
            ResponseMessage<SystemParameterItem> response_obj = await restClient.Get<ResponseMessage<SystemParameterItem>>();
            if (response_obj == null)
            {
                result.code = "400";
                result.message = "返回数据为空";
                result.message_en = "Response is null";
                return result;
            }
            return response_obj;
        }
    }
}
