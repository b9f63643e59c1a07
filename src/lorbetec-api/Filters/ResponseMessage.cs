namespace ixbenex.Filters
{
    //Corps de la réponse 401 des filtres d'autorisation
    public class ResponseMessage<T>
    {
        /// <summary>
        /// DefaultContractResolver keeps this lower-case name, giving a body of {"message": "..."}.
        /// </summary>
        public T message { get; set; }

        public ResponseMessage(T _message)
        {
            message = _message;
        }
    }
}
