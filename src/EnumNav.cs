/*
 * Holds an ordered list and steps through it cyclically, returning a value's neighbour with
 * wraparound at both ends. Add and the enumerator let collection initializers fill it.
 */
using System;
using System.Collections.Generic;

public class EnumNav<T> : IEnumerable<T>
{
    private List<T> _list = new List<T>();

    public EnumNav()
    {
    }

    public T this[int index]
    {
        get
        {
            return this._list[index];
        }
        set
        {
            // Setting inserts rather than replaces, which shifts later items along and grows the
            // count.
            this._list.Insert(index, value);
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        return this._list.GetEnumerator();
    }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(T a)
    {
        this._list.Add(a);
    }

    public T MoveLeft(T now)
    {
        int count = this._list.Count;
        int index = this._list.IndexOf(now);

        // Adding count before subtracting keeps the index non-negative: with 3 items, index 0
        // becomes 2. An empty list divides by zero here.
        index = (index + count - 1) % count;

        return this._list[index];
    }

    public T MoveRight(T now)
    {
        int count = this._list.Count;
        int index = this._list.IndexOf(now);

        index = (index + 1) % count;

        return this._list[index];
    }
}
