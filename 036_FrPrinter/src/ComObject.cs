using System;
using System.Reflection;

namespace FrPrinter
{
	// Обертка над оберткой для COM-объекта       

	public class ComObject
	{

		private Type type;
		private Object instance;


		/// <summary>
		/// Takes a ProgID and creates the control through late binding. No type library is
		/// referenced at compile time. A failure is thrown as ComException.
		/// </summary>
		public ComObject(string ProgID)
		{
            try
            {
                type = GetTypeFromProgID(ProgID);
                instance = Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                throw new ComException("Невозможно создать экземпляр объекта '" + ProgID + "'", e);
            }

		}

		/// <summary>
		/// The registered COM class of the ProgID. Where the system has none (Mono has no ProgID
		/// activation), the managed class carrying that ProgID in the assembly named after it.
		/// </summary>
		private static Type GetTypeFromProgID(string progID)
		{
			Type comType = null;
			try
			{
				comType = Type.GetTypeFromProgID(progID, false);
			}
			catch (NotImplementedException)
			{
			}
			if (comType != null)
			{
				return comType;
			}
			foreach (Type managedType in Assembly.Load(progID).GetTypes())
			{
				foreach (System.Runtime.InteropServices.ProgIdAttribute id in
					managedType.GetCustomAttributes(typeof(System.Runtime.InteropServices.ProgIdAttribute), false))
				{
					if (id.Value == progID)
					{
						return managedType;
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Every late-bound call goes through here. Any failure, including one thrown inside the
        /// control, comes out as a ComException that names the member.
        /// </summary>
        private object InvokeMember(String name, BindingFlags bindingFlags, object[] args)
		{

			try
			{
				return type.InvokeMember(name,
					bindingFlags,
					null,
					instance, args);
			}
			catch (Exception e)
			{
				throw new ComException("Не удалось обратиться к свойству объекта '" + name + "'", e);
			}
		}

		// assigns property
		public void SetProperty(String name, Object val)
		{
            InvokeMember(name, BindingFlags.SetProperty, new object[] { val });
		}


		/// <summary>
		/// The returned value is never null and is always an instance of expectedType. Callers can
		/// cast it directly.
		/// </summary>
		public Object GetProperty(String name, Type expectedType)
		{
			Object obj = InvokeMember(name, BindingFlags.GetProperty, new object[] { });

 			// A null result is treated the same as a missing property.
 			if (obj == null)
			{
				throw new ComException("Сойство '" + name + "' пустое или отсутствует");
			}

			if (!expectedType.IsInstanceOfType(obj))
			{
				throw new ComException("Свойство '" + name + "' не соответствует типу '" + expectedType.ToString() + "'");
			}

			return obj;
		}

		public void InvokeMethod(String methodName)
		{
			InvokeMember(methodName, BindingFlags.InvokeMethod, new object[] { });
		}
	}
}
