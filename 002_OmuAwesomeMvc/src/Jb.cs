/*
 * Builds a JavaScript object literal as a string by appending key:value pairs, then wraps it as a
 * call to an awe method. Every adder returns the builder for chaining. F and Add insert values
 * raw, while Adds quotes and JS-encodes them. The conditional adders skip null, empty or false
 * values. Call, GetFuncCall, ToScript and ToString differ only in the wrapping, and Render puts
 * Html in front.
 */
using System;

namespace Omu.AwesomeMvc
{
	internal partial class Jb
	{
		private string methodName;
		private string pairs = string.Empty;

		public Jb()
		{

		}
		public string Html { get; set; }

		public Jb(string methodName)
		{
			this.methodName = methodName;
		}



		/// <summary>
		/// A comma is added only once a pair exists, so the first pair has no leading comma.
		/// </summary>
		private string Comma()
		{
			if (pairs != string.Empty) return ",";
			return string.Empty;
		}

		public Jb F(string key, string val)
		{
			// The value goes in unquoted, so it must already be valid JavaScript, such as a
			// function name.
			if (String.IsNullOrEmpty(val)) return this;
			pairs += Comma() + key + ":" + val;
			return this;
		}

		public Jb F(string key, string[] val)
		{
			if (val != null && val.Length != 0)
			{
				pairs += Comma() + key + ":[" + string.Join(",", val) + "]";
			}
			return this;
		}
		public Jb Adds(string key, string val)
		{
			pairs += Comma() + key + ":'" + Util.JsEncode(val) + "'";
			return this;
		}
		public Jb Addsv(string key, string val)
		{
			if (val != null) Adds(key, val);
			return this;
		}

		public Jb Add(string key, string val)
		{
			if (!string.IsNullOrWhiteSpace(val))
				pairs += Comma() + key + ":" + val;
			return this;
		}

		public Jb AddPresVal(string key, int? val)
		{
			if (val != null) AddInt(key, val.Value);
			return this;
		}

		public Jb Add(string key, int val)
		{
			pairs += Comma() + key + ":" + val;
			return this;
		}
		public Jb AddInt(string key, int val)
		{
			pairs += Comma() + key + ":" + val;
			return this;
		}

		public Jb AddBool(string key, bool val)
		{
			// True is written as 1. False adds nothing.
			if (val) AddInt(key, 1);
			return this;
		}
		public Jb AddBool(string key, bool? val)
		{
			if (val.HasValue && val.Value) AddInt(key, 1);
			return this;
		}

		public Jb AddJsDate(string key, DateTime? date)
		{
			// JavaScript months are zero-based, so month 3 is written as 2.
			if (date != null) pairs += Comma() + key + ":" + string.Format("new Date({0}, {1}, {2})", date.Value.Year, date.Value.Month - 1, date.Value.Day);
			return this;
		}


		public string Call()
		{
			return "awe." + methodName + "({" + pairs + "});";
		}

		public bool IsEmpty()
		{
			return string.IsNullOrWhiteSpace(pairs);
		}

		public string GetJsonObj()
		{
			return "{" + pairs + "}";
		}

		public string ToScript(string method)
		{
			// Runs the call when the document is ready, through jQuery. GetSyncScript runs it
			// immediately.
			return "<script type=\"text/javascript\">jQuery(function(){awe." + method + "({" + pairs + "});});</script>";
		}

		public override string ToString()
		{
			return "<script type=\"text/javascript\">jQuery(function(){awe." + methodName + "({" + pairs + "});});</script>";
		}

		public string GetSyncScript()
		{
			return "<script type=\"text/javascript\">" + GetFuncCall() + "</script>";
		}

		public string GetFuncCall()
		{
			return "awe." + methodName + "({" + pairs + "})";
		}
		public string[] GetParts()
		{
			return new string[] { Html, GetFuncCall() };
		}

		public string Render(bool syncScript = false)
		{
			if (syncScript)
			{
				return Html + GetSyncScript();
			}
			return Html + ToString();
		}
	}
}
