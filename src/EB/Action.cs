namespace EB
{
    public delegate void Action();
    public delegate void Action<T>(T arg);
    public delegate void Action<T1, T2>(T1 arg1, T2 arg2);
    public delegate void Action<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);
    public delegate void Action<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    /// <summary>
    /// The result type comes first: Function&lt;bool, IGridItem&gt; takes an IGridItem and
    /// returns a bool.
    /// </summary>
    public delegate TResult Function<TResult, T>(T arg);
}
