/*
 * Walks a row's columns in order; each read advances one column.
 */
using UnityEngine;

public class RowHelper
{
    public RowHelper(string[] rs)
    {
        _col = rs;
        _idx = 0;
    }

    public string ReadNextCol() => _col[_idx++];

    private readonly string[] _col;

    private int _idx;

}
