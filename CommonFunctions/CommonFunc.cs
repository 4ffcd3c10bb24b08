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
		//ファイル형식으로 객체를 저장함.
		public static bool SaveToBinaryFile(object obj,string paths){
			//メモリに直列化し、成功したときだけファイルを書き換える
			MemoryStream fs = new MemoryStream();
			//バイ나리形式으로 서식化하는 BinaryFormatter를 작성함
			BinaryFormatter bf = new BinaryFormatter();
			bool b = false;
			try	
			{
				//直列化함(서식화)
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
				File.WriteAllBytes(paths,fs.ToArray());
			}
			return b;
		}

		//ファイル形式으로부터 객체를 로드함 (typesに挙げた型だけを読み込む)
		public static object LoadFromBinaryFile(string path,params Type[] types){
			//존재하는지확인
			if(File.Exists(path)==false){
				return null;
			}
			//ファイルスト리ーム를 작성함
			FileStream fs = new FileStream(path,FileMode.Open,FileAccess.Read);
			//バイ나리形式으로 서식化하는 BinaryFormatter를 작성함
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new AllowedTypesBinder(types);
			object obj = null;
			try{
				//逆直列化함(열어)
				obj = bf.Deserialize(fs);
			}
			catch(Exception ex){
				Printlog("log.log",ex.Message);
			}
			finally{
				//닫음		
				fs.Close();
			}
			return obj;					
		}
		//ログ출력
		public static void Printlog(string logfile,string msg){
			try{
				StreamWriter writer = new StreamWriter(logfile, true, System.Text.Encoding.GetEncoding("Shift_JIS"));
				writer.WriteLine(msg);//메세지
				writer.Close();
			}
			catch(System.Exception ex){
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
			Type t = Array.Find(types,x => x.FullName == typeName);
			if(t == null){
				throw new SerializationException(typeName);
			}
			return t;
		}
	}
}
