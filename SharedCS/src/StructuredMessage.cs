using Newtonsoft.Json;

namespace SharedCS
{
    /// <summary>
    /// A message that carries an id and a data object of type T, written and read as JSON.
    /// </summary>
    public class StructuredMessage<T> : IStructuredMessage where T : class
    {
        private class Envelope
        {
            public string MessageID;
            public T Data;
        }

        private T _data;
        private string _messageID;

        public StructuredMessage()
        {
        }

        public StructuredMessage(T data)
        {
            _data = data;
        }

        public string MessageID
        {
            get { return _messageID; }
        }

        public T GetData()
        {
            return _data;
        }

        /// <summary>
        /// An empty string leaves the message without data.
        /// </summary>
        public void FromString(string s)
        {
            Envelope envelope = string.IsNullOrEmpty(s) ? null : JsonConvert.DeserializeObject<Envelope>(s);
            if (envelope != null)
            {
                _messageID = envelope.MessageID;
                _data = envelope.Data;
            }
        }

        public string GenerateMessage(string messageID)
        {
            _messageID = messageID;
            return JsonConvert.SerializeObject(new Envelope { MessageID = messageID, Data = _data });
        }
    }
}
