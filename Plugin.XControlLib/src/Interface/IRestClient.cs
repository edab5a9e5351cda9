/*
 * Contract for a stateful HTTP client: host, address and query strings are set on the instance,
 * then Get, Post, Put or Delete sends the request and returns raw text or a TResult. Parameterless
 * overloads take no URL or body, so they rely on that earlier setup. An ErrorResult can be stored
 * and read back.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Plugin.XControlLib.Interface
{
	public class ErrorResult
	{
		public string msg { get; set; }
		public string code { get; set; }

	}

	/// <summary>
	/// Async callback handed to SetTokenExpairedDelegate; it produces a string when invoked.
	/// </summary>
	public delegate Task<string> TokenExpiredDelegate();

	public interface IRestClient
	{
		void SetTokenExpairedDelegate(TokenExpiredDelegate callback);

		IRestClient NewInstance();

		void SetHost(string url);

		void SetAddress(string url);


		void AddQueryString(string key, string value);

		void AddQueryString(IEnumerable<KeyValuePair<string, string>> values);


		Task<string> Get();
		Task<TResult> Get<TResult>();


		Task<string> Post(string json, string method);

		Task<string> PostEx(string json, string method, Dictionary<string, string> headers);

		Task<TResult> Post<TResult>();

		Task<TResult> Post<TResult>(string request, string method);
		Task<TResult> Post<TResult>(object request);
		Task<TResult> Post<TResult>(object request, string method);
		Task<TResult> PostEx<TResult>(object request, string method, Dictionary<string, string> headers);


		Task<TResult> Put<TResult>();

		Task<TResult> Put<TResult>(object request);


		Task<TResult> Delete<TResult>();


		void SetError(ErrorResult e);

		ErrorResult GetError();

		/// <summary>
		/// Form posts take extra name-value fields in nvc and a raw cookie string alongside any
		/// files.
		/// </summary>
		Task<string> PostMultiPartForm(IList<FileBinaryData> files, String paramName, String contentType, IDictionary<string, string> nvc, string cookie);
		Task<TResult> PostMultiPartForm<TResult>(IList<FileBinaryData> files, String paramName, String contentType, IDictionary<string, string> nvc, string cookie);
		Task<TResult> PostForm<TResult>(String contentType, IDictionary<string, string> nvc, string cookie);
	}
}
