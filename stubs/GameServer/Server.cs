// Stand-in for the game's server. It answers the client's calls (EB.Sparx.Hub.Request) from the
// JSON document named by the environment variable GAME_SERVER_DATA: a call reads the section of
// the document with its name. It keeps the document in memory and grants no purchase. Not the
// real server.
using System;
using System.Collections;
using System.IO;

namespace GameServer
{
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message) { }
    }

    public static class Server
    {
        public const string DataVariable = "GAME_SERVER_DATA";

        static string s_path;
        static Hashtable s_document;

        /// <summary>The answer to one call, as the client would receive it over the wire.</summary>
        public static object Handle(string call, Hashtable args)
        {
            var document = Document();
            if (!document.ContainsKey(call))
                throw new ServerException("the server has no '" + call + "' in its document");
            return Copy(document[call]);
        }

        static Hashtable Document()
        {
            var path = Environment.GetEnvironmentVariable(DataVariable);
            if (string.IsNullOrEmpty(path))
                throw new ServerException("no server document: set " + DataVariable + " to a JSON file");
            if (path == s_path && s_document != null) return s_document;
            if (!File.Exists(path))
                throw new ServerException("server document '" + path + "' was not found");
            var document = EB.JSON.Parse(File.ReadAllText(path)) as Hashtable;
            if (document == null)
                throw new ServerException("server document '" + path + "' is not a JSON object");
            s_path = path;
            s_document = document;
            return document;
        }

        static object Copy(object value)
        {
            return EB.JSON.Parse(EB.JSON.Stringify(value));
        }
    }
}
