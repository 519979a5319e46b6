using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Protocol
{
    /// <summary>
    /// One message as it crosses the wire.
    /// </summary>
    public class NetMessage
    {
        public int opCode;
        public int subCode;
        public object value;
    }

    /// <summary>
    /// A message is a 4-byte little-endian length and that many bytes of UTF-8 JSON:
    /// {"op":..,"sub":..,"type":"full type name","value":..}. The type name lets the reader rebuild
    /// the value as the class of the same full name in its own assemblies, so an int stays an int
    /// and a DTO stays that DTO.
    /// </summary>
    public static class MessageCodec
    {
        private static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        public static byte[] Encode(int opCode, int subCode, object value)
        {
            JObject message = new JObject();
            message["op"] = opCode;
            message["sub"] = subCode;
            message["type"] = value == null ? null : value.GetType().FullName;
            message["value"] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            byte[] body = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            byte[] frame = new byte[body.Length + 4];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            return frame;
        }

        /// <summary>
        /// Blocks until a whole message has arrived; null when the stream ends.
        /// </summary>
        public static NetMessage Read(Stream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(head, 0));
            if (body == null)
            {
                return null;
            }
            JObject message = JObject.Parse(Encoding.UTF8.GetString(body));
            NetMessage netMessage = new NetMessage();
            netMessage.opCode = (int)message["op"];
            netMessage.subCode = (int)message["sub"];
            string typeName = (string)message["type"];
            if (typeName != null)
            {
                netMessage.value = message["value"].ToObject(FindType(typeName));
            }
            return netMessage;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        private static Type FindType(string fullName)
        {
            return types.GetOrAdd(fullName, name =>
            {
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetType(name);
                    if (type != null)
                    {
                        return type;
                    }
                }
                throw new InvalidDataException("Unknown message type: " + name);
            });
        }
    }
}
