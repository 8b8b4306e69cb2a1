using System;
using System.Collections.Generic;
using System.ComponentModel;
using it.aldalia.Framework.Client.Actions;
using System.Drawing;
using System.IO;
using it.aldalia.Framework.Commons.Configuration;

namespace it.aldalia.Framework.Client.Functions
{
	/// <summary>
	/// Classe che offre la descrizione di una funzione.
	/// In una funzione si specifica la locazione, l'id, il nome della classe che la implementa
	/// i metodi per l'inizializzazione e l'esecuzione, oltre ai parametri di default.
	/// </summary>
	[Serializable]
	public class FunctionDescription : INotifyPropertyChanged, IConfigurationEntry
	{
		private FunctionLocation location;
		private Guid id;
		private string className;
		private string initMethod;
		/// <summary>
		/// Not serialized: after deserialization InitParams is null until set again.
		/// </summary>
		[NonSerialized]
		private Type[] initParams;
		private string execMethod;
		private object[] defaultParameters;
		/// <summary>
		/// Actions and Properties start as empty lists, but their setters accept null.
		/// </summary>
		private List<ActionDescription> actions = new List<ActionDescription>();
		private int functionType = 0;
		List<PropertyValue> properties = new List<PropertyValue>();
		private FunctionLoadMethod loadMethod = FunctionLoadMethod.Standard;

		/// <summary>
		/// The decoded bitmap is not serialized; it is rebuilt from encodedImage on first read of
		/// Image.
		/// </summary>
		[NonSerialized]
		private Bitmap image = null;

		/// <summary>
		/// Instant PropertyChanged Event Trigger
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously on the caller's thread; with no subscriber nothing happens.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		/// <summary>
		/// Locazione della funzione.
		/// La locazione specifica in che modo e dove la funzione è potuta essere collocata
		/// Si possono avere funzioni da disco, da internet o nel database
		/// </summary>
		public FunctionLocation Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Location"));
			}
		}

		/// <summary>
		/// Metodo in cui viene caricata la funzione.
		/// Il caricamento può avvenire
		///		- Standard: caricamento di una dll utilizzando la vecchia tecnica LoadLibrary
		///		- App domain: caricamento di una dll in un nuovo dominio di esecuzione application domain ( progressivamente obsoleto )
		///		- Exec: tramite quest'ultimo metodo la dll viene considerato un processo aggiuntivo e viene chiamato il metodo main della dll
		/// </summary>
		public FunctionLoadMethod LoadMethod
		{
			get
			{
				return loadMethod;
			}
			set
			{
				loadMethod = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LoadMethod"));
			}
		}
		/// <summary>
		/// Identificatore della funzione
		/// </summary>
		public Guid Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Id"));
			}
		}

		/// <summary>
		/// Classe che implementa la funzione
		/// </summary>
		public string ClassName
		{
			get
			{
				return className;
			}
			set
			{
				className = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ClassName"));
			}
		}

		/// <summary>
		/// Metodo della classe che implementa la funzione, utilizzato per l'inizio dell'esecuzione
		/// </summary>
		public string InitMethod
		{
			get
			{
				return initMethod;
			}
			set
			{
				initMethod = value;
				OnPropertyChanged(new PropertyChangedEventArgs("InitMethod"));
			}
		}

		/// <summary>
		/// Array di Type che specifica i parametri del metodo di inizio della funzione
		/// </summary>
		public Type[] InitParams
		{
			get
			{
				return initParams;
			}
			set
			{
				// Unlike most setters here, InitParams, DefaultParameters, Actions and Properties
				// raise no PropertyChanged.
				initParams = value;
			}
		}

		/// <summary>
		/// Metodo della classe che implementa la funzione, che normalmente fa il vero lavoro
		/// </summary>
		public string ExecMethod
		{
			get
			{
				return execMethod;
			}
			set
			{
				execMethod = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ExecMethod"));
			}
		}

		/// <summary>
		/// Array di oggetti come parametri di default per il metodo di inizializzazione
		/// </summary>
		public object[] DefaultParameters
		{
			get
			{
				return defaultParameters;
			}
			set
			{
				defaultParameters = value;
			}
		}

		/// <summary>
		/// Tipo della funzione
		/// </summary>
		public int FunctionType
		{
			get
			{
				return functionType;
			}
			set
			{
				functionType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FunctionType"));
			}
		}

		/// <summary>
		/// Testo della funzione
		/// </summary>
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Text"));
			}
		}

		/// <summary>
		/// Text starts empty rather than null.
		/// </summary>
		private string text = string.Empty;

/// <summary>
		/// Immagine della funzione rappresentata come stringa base64 di unarray di byte
		/// </summary>
		public string EncodedImage
		{
			get
			{
				return encodedImage;
			}
			set
			{
				encodedImage = value;
				image = null;
				OnPropertyChanged(new PropertyChangedEventArgs("EncodedImage"));
				// Image is derived from EncodedImage, so listeners of Image are told as well.
				OnPropertyChanged(new PropertyChangedEventArgs("Image"));
			}
		}
		private string encodedImage = null; // base64 array

		/// <summary>
		/// Immagine della funzione in quanto Bitmap
		/// </summary>
		public Bitmap Image
		{
			get
			{
				// The bitmap is decoded once from the base64 text and then cached; a null or empty
				// string leaves Image null, and a string that is not valid base64 makes this
				// getter throw FormatException.
				if (image == null && encodedImage != null && encodedImage != String.Empty)
				{
					using (MemoryStream ms = new MemoryStream (Convert.FromBase64String(encodedImage)))
					{
						using (Bitmap decoded = new Bitmap (ms)) image = new Bitmap (decoded);
						ms.Close();
					}
				}

				return image;
			}
		}

		/// <summary>
		/// Lista di azioni
		/// </summary>
		public List<ActionDescription> Actions
		{
			get
			{
				return actions;
			}
			set
			{
				actions = value;
			}
		}
		/// <summary>
		/// Lista di propietà
		/// </summary>
		public List<PropertyValue> Properties
		{
			get
			{
				return properties;
			}
			set
			{
				properties = value;
			}
		}

		/// <summary>
		/// Guid della funzione espresso come stringa
		/// </summary>
		public string StringId
		{
			get
			{
				// Derived from Id; the empty setter only lets binders and serializers write the
				// property without effect.
				return Id.ToString();
			}
			set {}
		}
	}
}
