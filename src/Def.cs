/*
 * Two static fields: a title string and a count-returning delegate.
 */
using System;
public class Def
{
    public static string title;
    public static Func<int> getNum;
}
