// Part of the Facebook stand-in: the Graph API of the local user (FB_USER_ID, FB_USER_NAME), with friends read from facebook_friends.json and posts kept in facebook_posts.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    internal static class LocalGraph
    {
        private const string FRIENDS_FILE = "facebook_friends.json";
        private const string POSTS_FILE = "facebook_posts.json";
        private const string LOG = FB.LOG_PREFIX + " ";
        /// <summary>The side of a blank profile picture, in pixels.</summary>
        private const int PICTURE_SIZE = 50;

        internal static string UserId
        {
            get { return FromEnvironment("FB_USER_ID", "local"); }
        }

        internal static string UserName
        {
            get { return FromEnvironment("FB_USER_NAME", "Player"); }
        }

        /// <summary>
        /// Answers "me" (or the user's id) with the fields asked for among id, first_name and friends, a user's or
        /// friend's "picture" with a blank picture, and keeps any POST; anything else, or any call while logged out,
        /// is an error.
        /// </summary>
        internal static IGraphResult Answer(string p_query, HttpMethod p_method, WWWForm p_form)
        {
            string call = p_method + " " + p_query;
            if (!FB.IsLoggedIn)
            {
                return Fail(call, "Not logged in.");
            }
            if (p_method == HttpMethod.POST)
            {
                return Post(call, p_query, p_form);
            }

            string query = p_query ?? string.Empty;
            int mark = query.IndexOf('?');
            string[] path = (mark < 0 ? query : query.Substring(0, mark)).Trim('/').Split('/');
            string parameters = mark < 0 ? string.Empty : query.Substring(mark + 1);

            if (path.Length == 1 && IsUser(path[0]))
            {
                return User(call, parameters);
            }
            if (path.Length == 2 && path[1] == "picture")
            {
                if (!IsUser(path[0]) && !Friends().Any(f => f.Id == path[0]))
                {
                    return Fail(call, "Unknown user " + path[0] + ".");
                }
                Debug.Log(LOG + call + " answered a blank picture.");
                // Answers a blank square picture of fixed size, unlike the Graph API, which gives
                // the user's real profile picture.
                return new GraphResult(null, string.Empty, new Texture2D(PICTURE_SIZE, PICTURE_SIZE, TextureFormat.RGB24, false));
            }
            // The Graph API answers many more paths; here any path other than the user's fields
            // and a picture fails.
            return Fail(call, "Not a query the local graph knows.");
        }

        private static bool IsUser(string p_node)
        {
            return p_node == "me" || p_node == UserId;
        }

        /// <summary>The user's fields, from "fields=" (default id,first_name); friends.limit(N) keeps the first N friends.</summary>
        private static IGraphResult User(string p_call, string p_parameters)
        {
            string fields = p_parameters.Split('&').Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault() ?? "id,first_name";
            JsonObject answer = new JsonObject();
            foreach (string field in TopLevelFields(fields))
            {
                string name = field.Split('.', '(')[0];
                if (name == "id")
                {
                    answer["id"] = UserId;
                }
                else if (name == "first_name")
                {
                    answer["first_name"] = UserName;
                }
                else if (name == "friends")
                {
                    Match limit = Regex.Match(field, @"\.limit\((\d+)\)");
                    IEnumerable<(string Id, string FirstName)> friends = Friends();
                    if (limit.Success)
                    {
                        friends = friends.Take(int.Parse(limit.Groups[1].Value));
                    }
                    JsonArray data = new JsonArray(friends.Select(f => (JsonNode)new JsonObject { ["id"] = f.Id, ["first_name"] = f.FirstName }).ToArray());
                    answer["friends"] = new JsonObject { ["data"] = data };
                }
            }
            string raw = answer.ToJsonString();
            Debug.Log(LOG + p_call + " answered " + raw);
            return new GraphResult(null, raw, null);
        }

        /// <summary>Splits a field list at the commas outside parentheses.</summary>
        private static List<string> TopLevelFields(string p_fields)
        {
            List<string> fields = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= p_fields.Length; i++)
            {
                char c = i < p_fields.Length ? p_fields[i] : ',';
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                if (c == ',' && depth <= 0)
                {
                    fields.Add(p_fields.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            return fields;
        }

        /// <summary>The friends file's entries with an id, in order; no file means no friends.</summary>
        private static List<(string Id, string FirstName)> Friends()
        {
            List<(string Id, string FirstName)> friends = new List<(string, string)>();
            string file = Path.Combine(Application.persistentDataPath, FRIENDS_FILE);
            if (!File.Exists(file))
            {
                return friends;
            }
            try
            {
                // Friends come from a local file here, not from the user's Facebook friends as in
                // the Graph API.
                foreach (JsonNode friend in JsonNode.Parse(File.ReadAllText(file)).AsArray())
                {
                    string id = friend?["id"]?.ToString();
                    if (!string.IsNullOrEmpty(id))
                    {
                        friends.Add((id, friend["first_name"]?.ToString() ?? string.Empty));
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is NullReferenceException)
            {
                Debug.LogError(LOG + FRIENDS_FILE + " is not a JSON array of {\"id\",\"first_name\"}: " + e.Message);
            }
            return friends;
        }

        /// <summary>Appends the post (its query, the names of the form's files and its text fields) to the posts file and answers its id.</summary>
        private static IGraphResult Post(string p_call, string p_query, WWWForm p_form)
        {
            List<string> names = new List<string>();
            if (p_form != null)
            {
                names.AddRange(p_form.m_files.Select(f => f.Name));
            }

            string file = Path.Combine(Application.persistentDataPath, POSTS_FILE);
            JsonArray posts = new JsonArray();
            if (File.Exists(file))
            {
                try
                {
                    posts = JsonNode.Parse(File.ReadAllText(file)).AsArray();
                }
                catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is NullReferenceException)
                {
                    Debug.LogError(LOG + POSTS_FILE + " is not a JSON array, started again: " + e.Message);
                }
            }
            JsonObject post = new JsonObject
            {
                ["query"] = p_query,
                ["fields"] = new JsonArray(names.Select(n => (JsonNode)JsonValue.Create(n)).ToArray()),
            };
            p_form?.m_fields.ForEach(f => post[f.Name] = f.Value);
            posts.Add(post);
            Directory.CreateDirectory(Application.persistentDataPath);
            // The post is only appended to a local file here; nothing is published, unlike a POST
            // to the Graph API.
            File.WriteAllText(file, posts.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));

            // The id here is the user id and the count of posts now in the file (for example
            // "local_3" after the third post). Facebook assigns its own post ids.
            string raw = new JsonObject { ["id"] = UserId + "_" + posts.Count }.ToJsonString();
            Debug.Log(LOG + p_call + " posted (fields: " + string.Join(", ", names) + "), answered " + raw);
            return new GraphResult(null, raw, null);
        }

        private static IGraphResult Fail(string p_call, string p_error)
        {
            Debug.LogWarning(LOG + p_call + " failed: " + p_error);
            return new GraphResult(p_error, string.Empty, null);
        }

        private static string FromEnvironment(string p_name, string p_default)
        {
            string value = Environment.GetEnvironmentVariable(p_name);
            return string.IsNullOrEmpty(value) ? p_default : value;
        }
    }
}
