/*
 * Splits a space-separated line so that its first field becomes token and up to twenty following
 * fields fill value, trimmed, with the remaining slots null.
 */
using UnityEngine;
using System;

public class ParseSsv
{
    public string token;
    public string[] value = new string[20];
    public ParseSsv() { }

    public ParseSsv(String str)
    {
        //引数から渡されたテキストを処理
        txtProcess(str);
    }

    public void txtProcess(String str)
    {
        //区切り文字をスペースに指定
        string[] parse = str.Split(' ');
        token = parse[0].Trim();
        value = new string[20];
        //先頭の文字を保持
        for (int i = 0; i < 20; i++)
        {
            if (i < parse.Length - 1)
                value[i] = parse[i + 1].Trim();
            else
                value[i] = null;
        }
    }
}
