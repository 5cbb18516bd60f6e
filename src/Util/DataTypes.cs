/*
 * Basic value kinds: Integer is 0, Float 1, Char 2.
 */
using System;
using System.Windows.Forms;

namespace ClrLib.Util
{
    public enum DataTypes
    {
        Integer
      , Float
      , Char
    }
}
