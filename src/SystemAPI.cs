/*
 * Static text-file helpers that build each path as path plus "//" plus name. FileWrite writes a
 * .tmp sibling first and then replaces the target with it. LoadFileWithTemp can fall back to that
 * .tmp file and rename it to the main name, so a write stopped after the delete can still be read.
 * CreateFile appends one line per call, and the loaders return each line, giving an empty list
 * when opening fails.
 */
using System;
using System.IO;
using System.Collections.Generic;

public class SystemAPI {
	

	public static List<string> infoall;
	
	public static void Start() {
		
	}
	
	public static void FileWrite( string path , string name , string info ){
		
		FileInfo file = new FileInfo ( path + "//" + name );
		FileInfo file_temp = new FileInfo ( path + "//" + name + ".tmp");

		// A temp file left over from an earlier write is discarded before writing.
		if( file_temp.Exists )
		{
			file_temp.Delete();
			UnityEngine.Debug.Log("暫存檔存在，刪除");
		}
		
		StreamWriter sw = file_temp.CreateText();
		sw.WriteLine( info );
		sw.Close( );
		sw.Dispose( );
		
		// The target is deleted only after the temp file is fully written and closed.
		// FileInfo.Delete does nothing when the file is absent, so the first write also works.
		file.Delete();
		file_temp.MoveTo( path + "//" + name  );
	}
	
	
	public static bool CheckExist( string path , string name ){
		FileInfo file = new FileInfo ( path + "//" + name );
		return file.Exists;
	}
	
	
	/// <summary>
	/// 寫入檔案，已存在則附加
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	/// <param name="data">Data.</param>
	public static void CreateFile( string path , string name , string data ){
		
		StreamWriter sw;
		FileInfo file = new FileInfo ( path + "//" + name );
		// A missing file is created and an existing one is appended to; either way one line is
		// added.
		if( ! file.Exists )
		{
			sw = file.CreateText();
			UnityEngine.Debug.Log("文件不存在，新建立");
		}
		else
		{
			sw = file.AppendText();
			UnityEngine.Debug.Log("文件已存在");
		}
		//以行的形式寫入信息
		
		sw.WriteLine( data );
		//關閉流
		sw.Close();
		//銷毀流
		sw.Dispose();
	}
	
	/// <summary>
	/// 讀取檔案
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	public static List<string> LoadFile( string path , string name ){
		List<string> res = new List<string>();

		StreamReader sr = null;
		
		// Only the open is guarded. A failure there is logged and returns an empty list.
		try
		{
			//使用流的形式讀取
			sr = File.OpenText(path + "//" + name);
		}
		catch(Exception e){
			UnityEngine.Debug.Log( e.ToString( ));
			return res;
		}
		string line;
		
		//循序讀取內容
		while ( ( line = sr.ReadLine()) != null)
		{
			//顯示訊息
			UnityEngine.Debug.Log("讀出訊息："+line);
			res.Add( line );
		}
		sr.Close();
		sr.Dispose();

		return res;
	}
	
	public static List<string> LoadFileWithTemp( string path , string name )
	{
		return LoadFileWithTemp( path , name , false);
	}
	
	/// <summary>
	/// 讀取檔案
	/// </summary>
	/// <returns>The file.</returns>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	public static List<string> LoadFileWithTemp( string path , string name , bool isWithTemp){
		List<string> res = new List<string>();
		
		FileInfo file = new FileInfo ( path + "//" + name );
		FileInfo file_temp = new FileInfo ( path + "//" + name + ".tmp");
		
		StreamReader sr = null;
		
		bool isLoadTemp = false;
		try
		{
			// The main file takes priority. The temp file is read only when the main file is
			// missing and isWithTemp is true.
			if( file.Exists )
			{
				//使用流的形式讀取
				sr = File.OpenText(path + "//" + name);
			}
			else
			{
				if( file_temp.Exists && isWithTemp)
				{
					//使用流的形式讀取
					sr = File.OpenText(path + "//" + name + ".tmp");
					isLoadTemp = true;
				}
				else
				{
					return res;
				}
			}
		
		}
		catch(Exception e){
			UnityEngine.Debug.Log( e.ToString( ));
			return res;
		}
		string line;
		
		//循序讀取內容
		while ( ( line = sr.ReadLine()) != null)
		{
			//顯示訊息
			UnityEngine.Debug.Log("讀出訊息："+line);
			res.Add( line );
		}
		sr.Close();
		sr.Dispose();
		
		// After a temp file is read it is renamed to the main name, so the next read finds the
		// main file.
		if( isLoadTemp )
		{
			file.Delete();
			file_temp.MoveTo( path + "//" + name  );
		}
		
		
		return res;
	}
	
	/// <summary>
	/// 刪除檔案
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="name">Name.</param>
	public static void DeleteFile( string path , string name ){
		File.Delete ( path + "//" + name);
	}
	



}
