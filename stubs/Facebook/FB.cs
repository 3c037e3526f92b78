// Stands in for the Facebook SDK for Unity (FB, FBResult, its delegates, Facebook.HttpMethod): nobody is signed in unless a test sets a user; what is sent while signed in is kept in memory.
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public delegate void FacebookDelegate(FBResult result);

// The answer to a call: the JSON text of a success, or an error message.
public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }
}

public static class FB
{
	// An app request sent by the game.
	public class SentRequest
	{
		public string Id;
		public string Message;
		public string[] To;
		public string Data;
		public string Title;
	}

	// A Graph API POST made by the game.
	public class Post
	{
		public string Path;
		public Dictionary<string, string> FormData;
	}

	// A feed story posted by the game.
	public class FeedPost
	{
		public string ToId;
		public string Link;
		public string LinkName;
		public string LinkCaption;
		public string LinkDescription;
		public string Picture;
		public string ActionName;
		public string ActionLink;
		public string Reference;
	}

	const string NotLoggedIn = "An active access token must be used to query information about the current user.";

	static string userId;
	static string userName;
	static List<KeyValuePair<string, string>> friends = new List<KeyValuePair<string, string>>();
	static int lastId;

	public static bool IsInitialized { get; private set; }

	public static bool IsLoggedIn { get; private set; }

	// What the game sent while signed in, in order.
	public static readonly List<SentRequest> Requests = new List<SentRequest>();
	public static readonly List<Post> Posts = new List<Post>();
	public static readonly List<FeedPost> Feeds = new List<FeedPost>();

	// Permissions granted at the last login: the ones it asked for.
	public static readonly List<string> Permissions = new List<string>();

	// Test-facing: the user the next login signs in, and that user's friends (id to name, in order).
	// A null id means nobody can sign in, and signs out whoever is signed in.
	public static void SetTestUser(string id, string name, Dictionary<string, string> userFriends)
	{
		userId = id;
		userName = name;
		friends = new List<KeyValuePair<string, string>>();
		if (userFriends != null)
			friends.AddRange(userFriends);
		if (id == null)
		{
			IsLoggedIn = false;
			Permissions.Clear();
		}
	}

	// Test-facing: back to a new run: not initialised, nobody set or signed in, nothing kept.
	public static void Reset()
	{
		SetTestUser(null, null, null);
		IsInitialized = false;
		Requests.Clear();
		Posts.Clear();
		Feeds.Clear();
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback = null)
	{
		string text;
		if (userId == null)
		{
			IsLoggedIn = false;
			text = Json.Serialize(new Dictionary<string, object> { { "is_logged_in", false }, { "user_id", "" }, { "cancelled", true } });
		}
		else
		{
			IsLoggedIn = true;
			Permissions.Clear();
			foreach (string permission in scope.Split(','))
				if (permission.Trim().Length > 0)
					Permissions.Add(permission.Trim());
			text = Json.Serialize(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", userId }, { "user_name", userName } });
		}
		if (callback != null)
			callback(new FBResult(text));
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult(null, NotLoggedIn);
		else if (to == null || to.Length == 0)
		{
			// The friend selector would open here (the request is kept, to nobody); headless, nobody picks anyone.
			Requests.Add(new SentRequest { Id = NewId(), Message = message, To = new string[0], Data = data, Title = title });
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "cancelled", true } }));
		}
		else
		{
			SentRequest request = new SentRequest { Id = NewId(), Message = message, To = (string[])to.Clone(), Data = data, Title = title };
			Requests.Add(request);
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "request", request.Id }, { "to", new List<string>(request.To) } }));
		}
		if (callback != null)
			callback(result);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FBResult result;
		string path = query;
		string parameters = string.Empty;
		int q = query.IndexOf('?');
		if (q >= 0)
		{
			path = query.Substring(0, q);
			parameters = query.Substring(q + 1);
		}

		if (!IsLoggedIn)
			result = new FBResult(null, NotLoggedIn);
		else if (method == HttpMethod.POST)
		{
			Posts.Add(new Post { Path = path, FormData = formData == null ? new Dictionary<string, string>() : new Dictionary<string, string>(formData) });
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "id", NewId() } }));
		}
		else if (path == "/me/invitable_friends")
		{
			List<string> excluded = ExcludedIds(parameters);
			List<object> data = new List<object>();
			foreach (KeyValuePair<string, string> friend in friends)
				if (!excluded.Contains(friend.Key))
					data.Add(new Dictionary<string, object> { { "id", friend.Key }, { "name", friend.Value } });
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", data } }));
		}
		else if (path == "/me/permissions")
		{
			List<object> data = new List<object>();
			foreach (string permission in Permissions)
				data.Add(new Dictionary<string, object> { { "permission", permission }, { "status", "granted" } });
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", data } }));
		}
		else if (path == "/me/apprequests")
			// Nobody sends this user app requests here.
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", new List<object>() } }));
		else
			result = new FBResult(null, "Unsupported request.");

		if (callback != null)
			callback(result);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FBResult result;
		if (!IsLoggedIn)
			result = new FBResult(null, NotLoggedIn);
		else
		{
			Feeds.Add(new FeedPost { ToId = toId, Link = link, LinkName = linkName, LinkCaption = linkCaption, LinkDescription = linkDescription, Picture = picture, ActionName = actionName, ActionLink = actionLink, Reference = reference });
			result = new FBResult(Json.Serialize(new Dictionary<string, object> { { "id", userId + "_" + NewId() } }));
		}
		if (callback != null)
			callback(result);
	}

	public static class Canvas
	{
		// No payment is ever made here: every order is answered as cancelled by the user.
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			if (callback != null)
				callback(new FBResult(Json.Serialize(new Dictionary<string, object> { { "error_code", 1383010 }, { "error_message", "User canceled the order." } })));
		}
	}

	// "excluded_ids=['a','b']" (among other parameters) to its ids.
	static List<string> ExcludedIds(string parameters)
	{
		List<string> ids = new List<string>();
		foreach (string parameter in parameters.Split('&'))
		{
			if (!parameter.StartsWith("excluded_ids="))
				continue;
			string list = parameter.Substring("excluded_ids=".Length).Trim('[', ']');
			foreach (string item in list.Split(','))
			{
				string excludedId = item.Trim().Trim('\'', '"');
				if (excludedId.Length > 0)
					ids.Add(excludedId);
			}
		}
		return ids;
	}

	static string NewId()
	{
		lastId++;
		return lastId.ToString();
	}
}
