/*
 * Splits one comma-separated line into the fixed twenty-slot value array, trimming each field.
 * Fields past twenty are dropped, and unused slots are set to null.
 */
using UnityEngine;
using System;

public class ParseCsv
{
    public string[] value = new string[20];
    public ParseCsv() { }

    public ParseCsv(String str)
    {
        //引数から渡されたテキストを処理
        txtProcess(str);
    }

    public void txtProcess(String str)
    {
        //区切り文字をカンマに指定
        string[] parse = str.Split(',');

        //先頭の文字を保持
        for (int i = 0; i < 20; i++)
        {
            if (i < parse.Length)
                value[i] = parse[i].Trim();
            else
                value[i] = null;
        }
    }
}
