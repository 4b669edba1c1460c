namespace NetTools.Model.Socket
{
    /// <summary>
    /// Takes the next character of a response and answers true when it was the last one.
    /// </summary>
    public delegate bool ResponseHandler(char c);
}
