namespace SharedCS
{
    /// <summary>
    /// Delegates shared between the scanner and the dialogs that follow its state.
    /// </summary>
    public static class SharedEvents
    {
        public delegate void StateNotifierDelegate();
    }
}
