/*
 * Holds a single public integer, Result, which starts at zero.
 */
using Flux;
public class Sign
{
    public int Result;
}
