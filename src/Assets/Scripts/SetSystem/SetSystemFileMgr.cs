/*
 * Keeps a process-wide table of set files, each pairing a label and comment with a file name and
 * an optional scene name. LoadSetSystemFile fills the static list once from a tab-separated file
 * read through WWWFileLoad. GetSetFile and GetSceneFile turn a label or scene into a jar: URL.
 * AddSetFile checks for duplicates, appends, and immediately rewrites the file with
 * SaveSetSystemFile, which clears the loaded flag so the next load rebuilds the list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;    //リストクラスを扱うのに必要

public class SetSystemFileMgr
{
    /// <summary>
    /// ラベルとファイル名の管理方式
    /// </summary>
    public class SSetFile
    {
        public string m_SetLabel;      // ラベル
        public string m_Comment;       // コメント
        public string m_file;          // ファイル名
        /// <summary>
        /// Defaults to empty; since GetSceneFile returns early for an empty name, entries without a
        /// fourth column never match a scene.
        /// </summary>
        public string m_scene = string.Empty;        // シーン名(でも一つしか入らない)
    }

    /// <summary>
    /// m_res holds the CheckSetFile code (0 none, 1 label, 2 file, 3 both), and m_dat the entry
    /// that triggered it, left null for 0.
    /// </summary>
    public class SSetFileRes
    {
        public int m_res;
        public SetSystemFileMgr.SSetFile m_dat;
    }

    /// <summary>
    /// Set by LoadSetSystemFile and cleared by SaveSetSystemFile.
    /// </summary>
    private static bool m_Loaded = false;
    private static List<SSetFile> m_SetTbl = null;     // sAsbTbl のリスト

    public SetSystemFileMgr() { }

    private static string filepath = @"/SetSystem/SetSystemFile.csv";
   

    /// <summary>
    /// ラベルやシーンからファイル参照
    /// 指定がなければシーン名から選定する
    /// </summary>
    /// <returns>ファイル。未定義だったら空文字列</returns>
    /// <param name="setlabel">Setlabel.</param>
    public static string GetSetFile(string setlabel)
    {
        // An empty label falls back to the current scene's entry, and the label ogutemp maps to
        // tmp.set in the temporary cache folder. Any other label returns the first matching entry
        // as a jar: URL, or an empty string if none matches. The label search iterates m_SetTbl,
        // so LoadSetSystemFile must have run first.
        string res = string.Empty;

        // 何も指定されていない場合はシーン名から参照する
        if (setlabel.CompareTo(string.Empty) == 0)
        {           
            res = GetSceneFile(Application.loadedLevelName);

            if (SetSystemMgr.log_out)
            {
                Debug.Log("シーンに割り当てられたファイル" + res + "を読み込みます");
            }
        }
        else if (setlabel.CompareTo("ogutemp") == 0)
        {
            res = @Application.temporaryCachePath;
            res = res + @"/tmp.set";
        }
        else
        {
            foreach (SetSystemFileMgr.SSetFile i in m_SetTbl)
            {
                if (i.m_SetLabel.CompareTo(setlabel) == 0)
                {
                    // ファイルの参照方法を追加
                    res = "jar:file://" + Application.dataPath + "!/assets/SetSystem/" + i.m_file;
                    if (SetSystemMgr.log_out)
                    {
                        Debug.Log("ラベルに割り当てられたファイル" + res + "を読み込みます");
                    }
                    break;
                }
            }
        }

        return res;

    }


    /// <summary>
    /// シーン名から配置ファイルを取得する
    /// シーンに割り当てられるのは一つまで
    /// </summary>
    /// <returns>ファイルの場所 なかったら空文字列</returns>
    /// <param name="scenename">Scenename.</param>
    public static string GetSceneFile(string scenename)
    {
        // An empty scene name or an unloaded table gives an empty string; otherwise the first
        // entry whose scene column equals the name wins.
        string res = string.Empty;

        // なんのシーンか取得できなかった
        if (scenename.CompareTo(string.Empty) == 0)
        {
            return res;
        }

        if (m_SetTbl == null)
        {
            return res;

        }

        // シーン名に割当てられているファイルを検索
        foreach (SSetFile i in m_SetTbl)
        {
            if (i.m_scene.CompareTo(scenename) == 0)
            {
                // ファイルの参照方法を追加
                res = "jar:file://" + Application.dataPath + "!/assets/SetSystem/" + i.m_file;
                break;
            }
        }

        return res;
    }


    /// <summary>
    /// 配置関連のファイルの追加
    /// 既存設定は上書きされるので注意
    /// インデックスにセーブする機能を強くしたいからリストに入れてるけど... #危険#
    /// </summary>
    /// <returns>追加できたらTRUE</returns>
    /// <param name="setlabel">Setlabel.</param>
    /// <param name="comment">Comment.</param>
    /// <param name="file">File.</param>
    public static bool AddSetFile(string setlabel, string comment, string file)
    {
        // Loads the table first so the duplicate check and the rewrite see existing entries.
        LoadSetSystemFile();

        // フルパスにシリアライズを防ぐためにURIの文字列をファイル名にしておく
        Uri configbase = new Uri(Application.streamingAssetsPath + @"/SetSystem/");
        // The file is resolved against the streaming SetSystem folder and stored relative to it,
        // so a bare name like stage1.set stays stage1.set, and an absolute path inside the folder
        // keeps only its part below SetSystem.
        Uri fileconf = new Uri(configbase, file);

        string fileuri = configbase.MakeRelativeUri(fileconf).ToString();

        // ファイルやラベルの重複チェック
        SSetFileRes sfr = CheckSetFile(setlabel, fileuri);

        // ラベル重複時
        if (sfr.m_res == 1)
        {

            // ラベルが一緒だから復帰
            return false;
        }

        // Only a result of exactly 1 aborts, so file-only (2) and combined (3) duplicates are
        // still added; the new entry has no scene, and the table is saved at once.
        SSetFile sf = new SSetFile();
        sf.m_SetLabel = setlabel;
        sf.m_Comment = comment;
        sf.m_file = fileuri;
        m_SetTbl.Add(sf);

        SaveSetSystemFile();

        return true;
    }

    /// <summary>
    /// ファイルからロード
    /// </summary>
    /// <returns>ロードできたら TRUE</returns>
	public static bool LoadSetSystemFile()
    {

        // ロード済みなら終わる
        if (m_Loaded)
        {
            return true;
        }

        // すでにロードされているときにはクリアしてからロード
        {
            // A fresh list is created each time the file is actually read, so the table reflects
            // only the file contents.
            m_SetTbl = new List<SSetFile>();
        }

        string path = "jar:file://" + Application.dataPath + "!/assets"+filepath;

        TextReader tr = new StreamReader(WWWFileLoad.Open(path));

        while (tr.Peek() != -1)
        { // reader.Peek()でファイルの次の行が存在しているか判定出来る
            string line = tr.ReadLine();
            // Each line needs at least three tab-separated fields (label, comment, file); a
            // fourth, when present, is the scene.
            string[] words = line.Split('\t');

            SetSystemFileMgr.SSetFile sf = new SetSystemFileMgr.SSetFile();
            sf.m_SetLabel = words[0];
            sf.m_Comment = words[1];
            sf.m_file = words[2];

            if (words.Length >= 4)
            {
                sf.m_scene = words[3];
            }

            m_SetTbl.Add(sf);
        }
        tr.Close();
        tr = null;
        m_Loaded = true;

        // Returns true on every path that does not throw.
        return true;
    }


    /// <summary>
    /// ファイルへセーブ
    /// </summary>
    /// <returns>セーブできたら TRUE</returns>
    public static bool SaveSetSystemFile()
    {

        string path = Application.streamingAssetsPath + filepath

        ;
       
        // FileMode.Create creates or truncates the file, so the whole table is rewritten with four
        // tab-separated fields per line, matching what LoadSetSystemFile reads.
        TextWriter writer = new StreamWriter(
             File.Open(
                 path, //同フォルダーに保存
                 FileMode.Create
             )//FileModeを設定
       );


        foreach (SetSystemFileMgr.SSetFile i in m_SetTbl)
        {
            string line = i.m_SetLabel + "\t" + i.m_Comment + "\t" + i.m_file + "\t" +  i.m_scene;
            writer.WriteLine(line);
        }

        writer.Close();
        writer = null;

        // Forces the next LoadSetSystemFile to rebuild the list from the file.
        m_Loaded = false;

        return true;
    }


    /// <summary>
	/// すでに同じファイルもしくはラベルが使われていないかどうか
    /// </summary>
    /// <returns>0 問題なし　1 ラベル重複 2 ファイル重複 3 両方重複</returns>
    /// <param name="setlabel">Setlabel.</param>
    /// <param name="file">File.</param>
    public static SSetFileRes CheckSetFile(string setlabel, string file)
    {
        // Scans in order and stops at the first entry sharing the label, the file or both,
        // returning that entry in m_dat. Later entries are not examined, so an earlier file-only
        // match reports 2 even if a later entry has the same label. m_SetTbl must already be
        // loaded.
        SSetFileRes res = new SSetFileRes();
        res.m_res = 0;

        foreach ( SetSystemFileMgr.SSetFile i in m_SetTbl)
        {
            if ( i.m_SetLabel == setlabel)
            {
                res.m_res = 1;
            }

            if (  i.m_file.CompareTo( file ) == 0 )
            {
                if ( res.m_res == 1)
                {
                    res.m_res =3;
                }
                else
                {
                    res.m_res = 2;
                }
            }

            // ラベルかファイルが重複していたら終わる

            if ( res.m_res != 0 )
            {
                res.m_dat = i;
                break;
            }
        }

        return res;
    }

}
