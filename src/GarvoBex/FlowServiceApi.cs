/*
 * Sends metrics to a remote HTTP endpoint as URL-encoded form posts and logs the body of each
 * response. Both methods build the form body by string concatenation and encode it as ASCII. They
 * set the method, content type and length before opening the request stream, then block the
 * calling thread on GetResponse until the server answers.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using UnityEngine;

namespace GarvoBex
{
    internal static class FlowServiceApi
    {
		/// <summary>
		/// Posts challenge and skill values for a user and category. Any exception from building,
		/// sending or reading is logged and swallowed, so callers never see a failure.
		/// </summary>
		public static void PostFlow(int appId, int userId, int categoryId, int challenge, int skill)
		{
			try{
				HttpWebRequest request = (HttpWebRequest) WebRequest.Create ("http://api.metrics.example/api.php/flow");
				
				string formBody = "app_id=" + appId.ToString ();
				formBody += "&user_id=" + userId.ToString ();
				formBody += "&category_id=" + categoryId.ToString ();
				formBody += "&challenge=" + challenge.ToString ();
				formBody += "&skill=" + skill.ToString ();
				
				byte[] bytedata = Encoding.ASCII.GetBytes (formBody);
				
				
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = bytedata.Length;
				
				using (Stream stream = request.GetRequestStream ()) 
				{
					stream.Write (bytedata, 0, bytedata.Length);
				}	
				
				HttpWebResponse response = (HttpWebResponse)request.GetResponse ();
				
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					string json = reader.ReadToEnd();
					Debug.Log(json);
				}
			}
			catch (Exception ex) {Debug.LogException(ex);}
		}
		
		
		/// <summary>
		/// Posts a score with a free-text answer. Exceptions are not caught here and reach the
		/// caller.
		/// </summary>
		public static void PostNps(int appId, int userId, int categoryId, int score, string answer)
		{
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create ("http://api.metrics.example/api.php/nps");
			
			string formBody = "app_id=" + appId.ToString ();
			formBody += "&user_id=" + userId.ToString ();
			formBody += "&category_id=" + categoryId.ToString ();
			formBody += "&score=" + score.ToString ();
			// The answer is percent-escaped so characters like & or = cannot split the form
			// fields, and a null answer is sent as empty. The integer fields need no escaping.
			formBody += "&answer=" + Uri.EscapeDataString (answer ?? string.Empty);
			
						
			// ASCII is enough here because every character is a field name, a digit or an escaped
			// sequence.
			byte[] bytedata = Encoding.ASCII.GetBytes (formBody);
			
			
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = bytedata.Length;
			
			using (Stream stream = request.GetRequestStream ()) 
			{
				stream.Write (bytedata, 0, bytedata.Length);
			}	
			
			HttpWebResponse response = (HttpWebResponse)request.GetResponse ();
			
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				string json = reader.ReadToEnd();
				Debug.Log(json);
			}
		}
    }
}
