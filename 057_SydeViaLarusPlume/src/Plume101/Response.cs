using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using SydeVia.Hatch.Common.BinarySerializer;

namespace SydeVia.Larus.Plume.Plume101
{
	/// <summary>
	/// Класс Response.
	/// </summary>
	[ComVisible( false )]
	[CustomSerializable()]
	public class Response : Header, System.Collections.IEnumerable
	{
		/// <summary>
		/// The header serializes OrderIds 0 and 1, so this field and responseType follow them at
		/// OrderIds 2 and 3.
		/// </summary>
		[OrderId( 2 )]
		private bool terminalEnabled = false;
		
		/// <summary>
		/// This is a bit mask of the item types present. It is recomputed after every change to
		/// items, so it must never be set on its own.
		/// </summary>
		[OrderId( 3 )]
		private ResponseType responseType;

		/// <summary>
		/// The items are written by Serialize after the header fields, not by the attribute-driven
		/// field serializer.
		/// </summary>
		[NotSerializable()]
		private ArrayList items;
		
		private class ItemDescriptor
		{
			private ResponseType itemType;
			private Type itemInstanceType;
			
			public ItemDescriptor( ResponseType itemType, Type itemInstanceType )
			{
				this.itemType = itemType;
				this.itemInstanceType = itemInstanceType;
			}

			public ResponseType ItemType
			{
				get
				{
					return this.itemType;
				}
			}

			public Type ItemInstanceType
			{
				get
				{
					return this.itemInstanceType;
				}
			}
		}

		private abstract class ItemTypeComparer : IComparer
		{
			protected abstract ResponseType GetItemType( object instance );
			
			#region IComparer Members

			public int Compare( object x, object y )
			{
				// ResponseType is boxed as Enum, so items sort in ascending numeric flag order,
				// matching the order Deserialize reads them in.
				return ( ( Enum )( this.GetItemType( x ) ) ).CompareTo( GetItemType( y ) );
			}

			#endregion
		}

		private class ItemDescriptorComparer : ItemTypeComparer
		{
			#region ItemTypeComparer Members

			[System.Diagnostics.DebuggerStepThrough]
			protected override ResponseType GetItemType( object instance )
			{
				return ( ( ItemDescriptor )( instance ) ).ItemType;
			}

			#endregion
		}

		private class ResponseItemComparer : ItemTypeComparer
		{
			#region ItemTypeComparer Members

			[System.Diagnostics.DebuggerStepThrough]
			protected override ResponseType GetItemType( object instance )
			{
				return ( ( ResponseItem )( instance ) ).ResponseType;
			}

			#endregion
		}
		
		/// <summary>
		/// Конструктор класса Response.
		/// </summary>
		public Response()
		{
			this.terminalEnabled = false;
			this.items = new ArrayList();
			
			// The list starts empty, so the mask is Unknown (0).
			this.responseType = GetResponseType();
		}
		
		/// <summary>
		/// Сериализует данные ответа сервера.
		/// </summary>
		/// <param name="serializer">
		/// Сериализатор данных. Не может быть равен <see langword="null"/>.
		/// </param>
		/// <exception cref="System.IO.IOException">
		/// В случае ошибки ввода/вывода.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// Сериализатор данных равен <see langword="null"/>.
		/// </exception>
		public override void Serialize( IBinarySerializer serializer )
		{
			base.Serialize( serializer );
			
			// The items are written in list order. That order is always sorted by type, so a
			// reader that walks flags upward sees them in the same sequence.
			for( int i = 0; i < items.Count; i++ )
			{
				serializer.Serialize( items[i] );
			}
		}

		/// <summary>
		/// Десериализует данные ответа сервера.
		/// </summary>
		/// <param name="deserializer">
		/// Десериализатор данных. Не может быть равен <see langword="null"/>.
		/// </param>
		/// <exception cref="System.IO.IOException">
		/// В случае ошибки ввода/вывода.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// Десериализатор данных равен <see langword="null"/>.
		/// </exception>
		public override void Deserialize( IBinaryDeserializer deserializer )
		{
			base.Deserialize( deserializer );
			
			ArrayList descriptors = new ArrayList();
			// Each ResponseType flag must be registered here with its item class. Otherwise an
			// item whose flag is set in the received mask is never read.
			descriptors.Add( new ItemDescriptor( ResponseType.Reboot, typeof( RebootResponseItem ) ) );

			descriptors.Sort( new ItemDescriptorComparer() );
			foreach( ItemDescriptor descriptor in descriptors )
			{
				// The flag is read only when its bit is set in the received mask. For example,
				// with mask 0x1, Reboot (0x1 & 0x1 == 0x1) is read.
				if( descriptor.ItemType == ( responseType & descriptor.ItemType ) )
				{
					// The items read are appended to whatever the list already holds.
					items.Add( deserializer.Deserialize( descriptor.ItemInstanceType ) );
				}
			}
			
			items.Sort( new ResponseItemComparer() );
			
			// The mask is recomputed from the items actually held, replacing the value read from
			// the wire.
			this.responseType = GetResponseType();
		}
		
		/// <summary>
		/// Удаляет все содержимое ответа сервера.
		/// </summary>
		public void Clear()
		{
			this.items.Clear();
			
			this.responseType = GetResponseType();
		}
		
		/// <summary>
		/// Удаляет запись по определенному индексу.
		/// </summary>
		/// <param name="index">Индекс элемента, который нужно удалить.</param>
		public void RemoveAt( int index )
		{
			// An out-of-range index, including -1 from IndexOf, is silently ignored. This lets
			// Remove be called for absent types.
			if( ( index >= 0 ) && ( index < this.items.Count ) )
			{
				this.items.RemoveAt( index );
				
				this.responseType = GetResponseType();
			}
		}
		
		/// <summary>
		/// Удаляет запись содержащую определнный тип ответа сервера.
		/// </summary>
		/// <param name="responseType">Тип ответа сервера.</param>
		public void Remove( ResponseType responseType )
		{
			RemoveAt( IndexOf( responseType ) );
		}

		/// <summary>
		/// Удаляет запись соответствующую элементу ответа сервера.
		/// </summary>
		/// <param name="item">Объект ResponseItem.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Если объект item равен <see langword="null"/>.
		/// </exception>
		public void Remove( ResponseItem item )
		{
			if( item == null )
			{
				throw new ArgumentNullException( "item" );
			}
	
			Remove( item.ResponseType );
		}
		
		/// <summary>
		/// Добавляет элемент ответа сервера к типу ответа сервера.
		/// </summary>
		/// <param name="item">Объект <see cref="ResponseItem"/> ответа сервера.</param>
		/// <returns>
		/// Если операция добавления прошла успешно возвращает индекс добавленного элемента. 
		/// В противном случае возвращает -1. 
		/// </returns>
		public int Add( ResponseItem item )
		{
			// Removing first keeps at most one item per ResponseType. A null item throws
			// ArgumentNullException here.
			Remove( item );
			this.items.Add( item );
			
			this.items.Sort( new ResponseItemComparer() );
			
			this.responseType = GetResponseType();
			
			// The index is looked up after sorting, because the item may not stay at the end of
			// the list.
			return IndexOf( item );
		}
		
		/// <summary>
		/// Ищет определенный тип ответа сервера.
		/// </summary>
		/// <param name="responseType">Тип ответа сервера.</param>
		/// <returns>
		/// Возвращает индекс сообщений, содержащих запрошенный тип ответа сервера. 
		/// В противном случае, -1.
		/// </returns>
		public int IndexOf( ResponseType responseType )
		{
			for( int i = 0; i < items.Count; i++ )
			{
				// The first item of the type is returned; Add ensures there is only one.
				if( responseType == ( ( ResponseItem )( items[i] ) ).ResponseType )
				{
					return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Ищет определенный тип ответа сервера.
		/// </summary>
		/// <param name="item">Элемент ответа сервера.</param>
		/// <returns>
		/// Возвращает индекс сообщений, содержащих запрошенный тип ответа сервера. 
		/// В противном случае, -1.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// Если объект item равен <see langword="null"/>.
		/// </exception>
		public int IndexOf( ResponseItem item )
		{
			if( item == null )
			{
				throw new ArgumentNullException( "item" );
			}
			
			// Matching is by type, not by reference, so a different instance of the same type is
			// found too.
			return IndexOf( item.ResponseType );
		}
		
		/// <summary>
		/// Получает тип ответа сервера.
		/// </summary>
		public ResponseType ResponseType
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.responseType;
			}
		}


		/// <summary>
		/// Получает/устанавливает состояние терминала (заблокирован/разблокирован).
		/// </summary>
		public bool TerminalEnabled
		{
			get
			{
				return this.terminalEnabled;
			}
			set
			{
				this.terminalEnabled = value;
			}
		}
		
		/// <summary>
		/// Возвращает количество сообщений ответа сервера.
		/// </summary>
		public int Count
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.items.Count;
			}
		}
		
		/// <summary>
		/// Возвращает <see cref="ResponseItem"/> по определенному индексу.
		/// </summary>
		/// <param name="index">Индекс элемента.</param>
		/// <returns>Возвращает объект <see cref="ResponseItem"/>.</returns>
		public ResponseItem this[int index]
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// An invalid index throws from ArrayList, unlike RemoveAt, which ignores it.
				return ( ResponseItem )( this.items[index] );
			}
		}
		
		/// <summary>
		/// Возвращает перечислитель элементов ответа сервера.
		/// </summary>
		/// <returns>Возвращает объект <see cref="System.Collections.IEnumerator"/>.</returns>
		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
		
		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		public override string ToString() 
		{
			string result = "Ответ сервера." + Environment.NewLine;
			result += "Версия '" + this.Version + "'." + Environment.NewLine;
			result += "Резерв '" + this.Reserved + "'." + Environment.NewLine;
			result += "Статус терминала (заблокирован/разблокирован) '" + this.terminalEnabled + "'." + Environment.NewLine;
			result += "Тип сообщения сервера '" + this.responseType + "'." + Environment.NewLine;
			result += "Элементов '" + this.items.Count + "'." + Environment.NewLine;
			
			for( int i = 0; i < items.Count; i++ )
			{
				result += "Элемент '" + i + "':" + Environment.NewLine;
				result += items[i].ToString() + Environment.NewLine;
			}
			
			return result;
		}
		
		private ResponseType GetResponseType()
		{
			ResponseType result = ResponseType.Unknown;
			
			for( int i = 0; i < items.Count; i++ )
			{
				// An empty list yields Unknown (0). For example, a single Reboot item gives 0x1.
				result |= ( ( ResponseItem )( items[i] ) ).ResponseType;
			}
			
			return result;
		}
	}
}
