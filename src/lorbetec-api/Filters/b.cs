namespace ixbenex.Filters
{
    //Corps de la réponse 401 des filtres d'autorisation
    public class b<T>
    {
        public T message { get; set; }

        public b(T _message)
        {
            message = _message;
        }
    }
}
