using System;
using System.Collections.Generic;

namespace BestHTTP
{
    /// <summary>
    /// Callback function for the BestHTTP.OnRedirectionDelegate event. If returns true the Uri will be logged and the redirection will be sent automatically, 
    /// if returns with false then the HTTPResponse.IsRedirected property will be true and we will wait for user interaction, calling the HTTPRequest.RedirectTo
    /// function with the new Uri.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

    /// <summary>
    /// Callback function for the BestHTTP.OnHeaderEnumerationDelegate event. If returns true the processed header will be stored in the internal header dictionary.
    /// </summary>
    public delegate void OnHeaderEnumerationDelegate(string header, List<string> values);

    /// <summary>
    /// Callback function for the OnBeforeHeaderSends event.
    /// </summary>
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);

    /// <summary>
    /// Signature of the request callback functions.
    /// </summary>
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// Upload progress callback
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);

    /// <summary>
    /// Download progress callback
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    /// <summary>
    /// Callback delegate when a connection is recycled
    /// </summary>
    public delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
