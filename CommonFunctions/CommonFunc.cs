/*
 * Saves an object to a file with BinaryFormatter and reads it back, and appends any error message
 * to log.log through Printlog. Loading installs AllowedTypesBinder, so only the type names the
 * caller lists can be bound. Any other name throws, and LoadFromBinaryFile catches that and
 * returns null.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
namespace CommonFunctions
{
	public class CommonFunc
	{
		//オブジェクトをファイルに保存する
		public static bool SaveToBinaryFile(object obj,string paths){
			//メモリに直列化し、成功したときだけファイルを書き換える
			MemoryStream fs = new MemoryStream();
			//バイナリ形式で直列化するBinaryFormatterを作る
			BinaryFormatter bf = new BinaryFormatter();
			// The file is written only when b is true, so a failed serialization leaves an
			// existing file untouched.
			bool b = false;
			try	
			{
				//直列化する
				bf.Serialize(fs,obj);
				b=true;
			}
			catch(Exception ex)
			{
				Printlog("log.log",ex.Message);
			}
			finally
			{
				fs.Close();
			}
			if(b){
				// MemoryStream.ToArray still returns the buffered bytes after Close.
				File.WriteAllBytes(paths,fs.ToArray());
			}
			return b;
		}

		//ファイルからオブジェクトを読み込む (typesに挙げた型だけを読み込む)
		public static object LoadFromBinaryFile(string path,params Type[] types){
			//存在するか確かめる
			if(File.Exists(path)==false){
				return null;
			}
			//ファイルストリームを作る
			FileStream fs = new FileStream(path,FileMode.Open,FileAccess.Read);
			//バイナリ形式で直列化するBinaryFormatterを作る
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new AllowedTypesBinder(types);
			object obj = null;
			try{
				//逆直列化する
				obj = bf.Deserialize(fs);
			}
			catch(Exception ex){
				Printlog("log.log",ex.Message);
			}
			finally{
				//閉じる		
				fs.Close();
			}
			// Null means the file is missing or deserialization failed; log.log holds the failure
			// message.
			return obj;					
		}
		//ログ出力
		public static void Printlog(string logfile,string msg){
			try{
				StreamWriter writer = new StreamWriter(logfile, true, System.Text.Encoding.GetEncoding("Shift_JIS"));
				writer.WriteLine(msg);//メッセージ
				writer.Close();
			}
			catch(System.Exception ex){
				// Falls back to log.log once; if writing to log.log itself fails, the recursion
				// stops here.
				if(logfile != "log.log"){
					Printlog("log.log",ex.Message);
				}
			}

		}
	}

	//挙げた型のほかは逆直列化させないバインダー
	public class AllowedTypesBinder : SerializationBinder
	{
		private Type[] types;
		public AllowedTypesBinder(params Type[] allowed){
			types = allowed;
		}
		public override Type BindToType(string assemblyName,string typeName){
			// Matches on full type name only and ignores assemblyName, so with types
			// {typeof(System.Drawing.Color)} only the name System.Drawing.Color binds.
			Type t = Array.Find(types,x => x.FullName == typeName);
			if(t == null){
				throw new SerializationException(typeName);
			}
			return t;
		}
	}
}
