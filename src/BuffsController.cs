using System.Collections.Generic;

/// <summary>
/// A fighter's buffs, by id. While paused, buffs stand still.
/// </summary>
public class BuffsController
{
    private readonly List<string> _buffIds = new List<string>();

    public bool IsPaused { get; private set; }

    public void Pause(bool pause)
    {
        IsPaused = pause;
    }

    public void Add(string buffId)
    {
        _buffIds.Add(buffId);
    }

    public bool HasBuff(string buffId)
    {
        return _buffIds.Contains(buffId);
    }

    /// <summary>
    /// Takes away up to count buffs of the id, all of them for -1; the flag tells why, which
    /// changes nothing here.
    /// </summary>
    public void RemoveBuffsByID(string buffId, int count, BuffRemoveFlags reason)
    {
        for (int i = _buffIds.Count - 1; i >= 0 && count != 0; --i)
        {
            if (_buffIds[i] == buffId)
            {
                _buffIds.RemoveAt(i);
                count--;
            }
        }
    }
}
