/*
 * Collects, per property id, the string values buffs contribute, appending in arrival order; Clear
 * empties each list but keeps its key, and GetValueListStr returns null for an id never added.
 */
using System.Collections.Generic;

public class BuffData
{
    public void AddValue(int buffPropertyId, string value)
    {
        if (!_propertyDict.ContainsKey(buffPropertyId))
        {
            _propertyDict.Add(buffPropertyId, new List<string> {value});
        }
        else
        {
            _propertyDict[buffPropertyId].Add(value);
        }
    }

    public void Clear()
    {
        foreach (var key in _propertyDict.Values)
        {
            key.Clear();
        }
    }

    public IEnumerable<string> GetValueListStr(int buffPropertyId)
    {
        return _propertyDict.ContainsKey(buffPropertyId) ? _propertyDict[buffPropertyId] : null;
    }

    private readonly Dictionary<int, List<string>> _propertyDict = new Dictionary<int, List<string>>(4);
}
