/*
 * A message loaded from a string and generated again for a given ID.
 */
namespace SharedCS
{
    public interface IStructuredMessage
    {
        void    FromString(string s);
       
        string  GenerateMessage(string messageID);
        
        string  MessageID { get; }
    }
}
