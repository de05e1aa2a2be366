using System;
using System.Windows.Input;

namespace zenraVio.Input
{
	#region INPUT MANAGER CLASS

	public class InputManager
	{
		private static InputManager m_Instance;

        # region GETTERS AND SETTERS

		public static InputManager Instance
		{
			get
			{
				return m_Instance;
			}
		}

		# endregion
		
		private InputManager()
		{ }

		static InputManager()
		{
			m_Instance = new InputManager();
		}

		/// <summary>
		/// Returns false for digits on either number row or the numpad, and for Back, Enter, Home,
		/// End and Delete. It returns true for every other key.
		/// </summary>
		public bool IsValidKeyToIntegerNumberTextBox(Key key)
		{
			if(!((key >= Key.D0 && key <= Key.D9)
				|| (key >= Key.NumPad0 && key <= Key.NumPad9)

				|| key == Key.Back
				|| key == Key.Enter
				|| key == Key.Home
				|| key == Key.End
				|| key == Key.Delete)) 
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Same as the integer check, but the list of keys that give false also includes the
		/// decimal point, comma, quote, slash, divide, tilde, minus, subtract and space keys, which an imperial entry such
		/// as 5'-3 1/2" uses.
		/// </summary>
		public bool IsValidKeyToDecimalOrImperialNumberTextBox(Key key)
		{
			if(!((key >= Key.D0 && key <= Key.D9)
				|| (key >= Key.NumPad0 && key <= Key.NumPad9)

				|| key == Key.Back
				|| key == Key.OemPeriod
				|| key == Key.Enter
				|| key == Key.Decimal 
				|| key == Key.Home
				|| key == Key.End
				|| key == Key.Delete
				|| key == Key.OemQuotes
				|| key == Key.Divide 
				|| key == Key.OemQuestion
				|| key == Key.OemTilde
				|| key == Key.OemComma
				|| key == Key.OemMinus
				|| key == Key.Subtract
				|| key == Key.Space)) 
			{
				return true;
			}

			return false;
		}
		
	}
	#endregion
}
