/*
 * Defines the payload the program passes around: a code from a fixed set plus optional int, byte,
 * string, byte array or register list, with GetMessage turning the code into user-facing text. A
 * small event-args class carries a source name and a debug message. The entry point looks for a
 * "-debug" argument and quits if another copy is running unless debugging. Otherwise it starts the
 * main form with the debug flag.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace Fenbevel
{
	public class MessageEventParams
	{
		public Codes Code;
		public int intParam1;
		public string stringParam1;
		public List<BaseRegister> regList;
		public byte[] byteArray1;
		public byte byteParam1;
		/// <summary>
		/// Each value doubles as an index into Messages, so the order must match that array; the
		/// trailing numbers record each index.
		/// </summary>
		public enum Codes
		{
			DEVICE_CONNECTED,						//0
			DEVICE_DISCONNECTED,					//1
			DEVICE_CONNECTION_FAIL,					//2
			VERSION,								//3
			WRITTING_ONE_START,						//4
			WRITTING_ONE_DONE,						//5
			WRITTING_ONE_FAIL,						//6
			WRITTING_LIST_START,					//7
			WRITTING_LIST_DONE,						//8
			READING_ONE_START,						//9
			READING_ONE_DONE,						//10
			READING_ONE_FAIL,						//11
			READING_LIST_START,						//12
			READING_LIST_DONE,						//13
			COLLECTING_DATA_START,					//14
			COLLECTING_DATA_PROGRESS,				//15
			COLLECTING_DATA_FAIL,					//16
			COLLECTING_DATA_DONE,					//17
			COLLECTING_DATA_STOP_FAIL,				//18
			RESET_DONE,								//19
			RESET_FAIL,								//20
			RECONNECT,								//21
			NO_REGS_SELECTED,						//22
			CANCELLING,								//23
			BREAK									//24
		}
		/// <summary>
		/// Holds one text per code, 25 entries for 25 codes, and some are empty. A new code without
		/// a matching string here makes GetMessage throw IndexOutOfRangeException.
		/// </summary>
		private String[] Messages = new String[25] {
				"Устройство подключено.",
				"Устройство отключено.",
				"Не удалось подключиться к устройству.",
				"",
				"Запись регистра",
				"Запись выполнена.",
				"Ошибка записи регистра.",
				"Запись регистров",
				"Запись выполнена",
				"Чтение регистра",
				"Чтение выполнено.",
				"Ошибка чтения регистра.",
				"Чтение регистров",
				"Чтение регистров выполнено.",
				"",
				"",
				"Ошибка сбора данных.",
				"Сбор данных завершен.",
				"Не удалось остановить устройство.",
				"Сброс микросхемы выполнен.",
				"Сброс микросхемы не выполнен.",
				"",
				"Не выбрано ни одного регистра.",
				"Отмена действия...",
				"Действие прервано."
			};

		/// <summary>
		/// Each constructor sets Code and only its chosen payload fields; the rest keep defaults (0
		/// or null).
		/// </summary>
		public MessageEventParams(Codes code)
		{
			this.Code = code;
		}
		public MessageEventParams(Codes code, int prm1)
		{
			this.Code = code;
			this.intParam1 = prm1;
		}
		public MessageEventParams(Codes code, int prm1, byte prm2)
		{
			this.Code = code;
			this.intParam1 = prm1;
			this.byteParam1 = prm2;
		}
		public MessageEventParams(Codes code, String str1)
		{
			this.Code = code;
			this.stringParam1 = str1;
		}
		public MessageEventParams(Codes code, byte[] bytearray)
		{
			this.Code = code;
			this.byteArray1 = bytearray;
		}
		public MessageEventParams(Codes code, int prm1, byte[] bytearray)
		{
			this.Code = code;
			this.intParam1 = prm1;
			this.byteArray1 = bytearray;
		}
		public MessageEventParams(Codes code, List<BaseRegister> reglist)
		{
			this.Code = code;
			this.regList = reglist;
		}
		public String GetMessage()
		{
			// Casts the code to its index, e.g. READING_ONE_FAIL gives 11, which selects the
			// twelfth string.
			return (Messages[(int)Code]);
		}
	}

	public class DebugMessageParam : EventArgs
	{
		public String SourceClass { get; set; }
		public String Message { get; set; }
		public DebugMessageParam(String srcclas, String msg)
		{
			SourceClass = srcclas;
			Message = msg;
		}
	}

	static class Program
	{
		/// <summary>
		/// Kept in a static field so the named mutex stays referenced while the application runs.
		/// </summary>
		private static System.Threading.Mutex mutex;
		/// <summary>
		/// Главная точка входа для приложения.
		/// </summary>
		[STAThread]
		static void Main(String[] args)
		{
			Boolean dbg = false;
			if (args.Length > 0)
			{
				foreach (String s in args)
				{
					// The match is exact and case-sensitive, and the flag may appear at any
					// position.
					if (s.Equals("-debug"))
						dbg = true;
				}
			}
			// InstatnceExists runs first, so the mutex is created even in debug mode, where a
			// second copy is allowed to start.
			if (InstatnceExists() && !dbg)
				return;
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new frmMain(dbg));
		}
		private static bool InstatnceExists()
		{
			Boolean createdNew;
			// createdNew comes back false when a mutex with this settings-supplied name already
			// exists, such as one from another running copy.
			mutex = new Mutex(false, Fenbevel.Properties.Settings.Default.ProgName, out createdNew);
			return (!createdNew);
		}
	}

}
