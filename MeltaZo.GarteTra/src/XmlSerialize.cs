/*
 * Turns object graphs into XML and back, through either a file or an in-memory string, using an
 * XmlSerializer built from the object's runtime type or from a root type the caller gives. Each
 * overload without a types array passes null to the fuller overload. Null is the only value that
 * selects the single-type serializer: any non-null array, even an empty one, takes the extra-types
 * constructor. The file methods open, use and close their own streams in finally blocks, so no
 * handle outlives a call. The only state kept between calls is the extra-types serializers, each
 * built once per root type and types list and then reused.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Security.Permissions;

namespace MeltaZo.GarteTra {
	/// <summary>
	/// XmlSerialize
	/// </summary>
	public sealed class XmlSerialize {

		// Private constructor
		private XmlSerialize() {}

		// The framework caches no serializer built with extra types, and each one generates an
		// assembly that is never unloaded, so they are kept here by root type and types list.
		private static readonly Dictionary<string, XmlSerializer> _extraTypeSerializers = new Dictionary<string, XmlSerializer>();

		private static XmlSerializer GetSerializer(Type type, Type[] types) {
			StringBuilder key = new StringBuilder(type.AssemblyQualifiedName);
			foreach (Type extraType in types) {
				key.Append('|').Append(extraType.AssemblyQualifiedName);
			}
			string cacheKey = key.ToString();
			lock (_extraTypeSerializers) {
				XmlSerializer xmlSerializer;
				if (!_extraTypeSerializers.TryGetValue(cacheKey, out xmlSerializer)) {
					xmlSerializer = new XmlSerializer(type, types);
					_extraTypeSerializers.Add(cacheKey, xmlSerializer);
				}
				return xmlSerializer;
			}
		}

		/// <summary>
		/// Serialize - serializes a dataGraph to an XML file
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="dataGraph">Data Graph to serialize</param>
        public static void Serialize(string fileName, Object dataGraph) {
		
			Serialize(fileName, dataGraph, null);
		
		}

		/// <summary>
		/// Serialize - serializes a dataGraph to an XML file
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="dataGraph">Data Graph to serialize</param>
		/// <param name="types">Data types array</param>
		[FileIOPermissionAttribute(SecurityAction.Demand)] 
		public static void Serialize(string fileName, Object dataGraph, Type[] types) {
		
			// Ensure we are not passing a Null dataGraph
			if (dataGraph == null) {
				throw new ArgumentNullException("dataGraph");
			}

			// Declare a stream and a writer - these will be used to serialize the data to a file
			FileStream fileStream =null;
			StreamWriter streamWriter = null;

			try {
				XmlSerializer xmlSerializer;
				if (types == null) {
					// The serializer follows the runtime type, so a derived instance passed
					// through a base reference is written as the derived type, with that type's
					// root element.
					xmlSerializer = new XmlSerializer(dataGraph.GetType());
				}
				else {
					// types lists the extra types the serializer may meet inside the graph, such
					// as subclasses stored in base-typed fields; without them those members cannot
					// be serialized.
					xmlSerializer = GetSerializer(dataGraph.GetType(), types);
				}

				// Create an stream safe file - ie handle the opening/closing of the file (for writing)
				fileStream = File.Open(fileName, FileMode.Create, FileAccess.Write);
				streamWriter = new StreamWriter(fileStream);

                // Serialize the dataGraph
                xmlSerializer.Serialize(streamWriter, dataGraph);

			}
			catch (Exception) {
				// Only a short message goes to the console; the bare throw passes the original
				// exception and its stack trace on to the caller.
				Console.WriteLine("Unable to serialize data");
				throw;
			}
			finally {
				// Close the Writer
				if (streamWriter !=null) {
					// Closing the writer flushes its buffered text into the file and also closes
					// fileStream, so the later stream close matters only when the writer was never
					// created.
					streamWriter.Close();
				}

				// Close the Stream
				if (fileStream !=null) {
					fileStream.Close();
				}
			}



		}

		/// <summary>
		/// Deserialize
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="type">Object type</param>
		/// <returns>object</returns>
		public static Object Deserialize(string fileName, Type type) {
			return Deserialize(fileName, type, null);
		}

		/// <summary>
		/// Deserialize
		/// </summary>
		/// <param name="fileName">File name</param>
		/// <param name="type">Object type</param>
		/// <param name="types">Data types array</param>
		/// <returns>object</returns>
		[FileIOPermissionAttribute(SecurityAction.Demand)] 
		public static Object Deserialize(string fileName, Type type, Type[] types) {

			Object dataGraph = null;

			// Stream the data from a file
			FileStream fileStream = null;

			// Create a StreamReader to read the stream
			StreamReader streamReader =null;

			try {

				// Create an stream safe file - ie handle the opening/closing of the file (for reading)
				fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read);
				streamReader = new StreamReader(fileStream);

				XmlSerializer xmlSerializer;
				if (types == null) {
					// type must match the root that was written, and the same extra types used
					// when saving are needed to read derived members back.
					xmlSerializer = new XmlSerializer(type);
				}
				else {
					xmlSerializer = GetSerializer(type, types);
				}
				// Deserialize the reader into the dataGraph
				dataGraph = xmlSerializer.Deserialize(streamReader);

			}
			catch (Exception e) {
				// The full exception text is logged here, not just a message, and the exception is
				// then rethrown unchanged.
				Console.WriteLine(e);
				throw;
			}
			finally {

				// Close the reader
				if (streamReader !=null) {
					streamReader.Close();
				
				}

				// Close the Stream
				if (fileStream !=null) {
					fileStream.Close();
				}

			}

			// The result comes back as Object, and the caller casts it to the expected type.
			return dataGraph;

		}


        /// <summary>
        /// Serialize 
        /// </summary>
        /// <param name="dataGraph">Data Graph to serialize</param>
        /// <returns>xml</returns>
        public static string Serialize(Object dataGraph) {
            return Serialize(dataGraph, null);
       }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="dataGraph">Data Graph to serialize</param>
        /// <param name="types">Data types array</param>
        /// <returns>xml</returns>
        public static string Serialize(Object dataGraph, Type[] types) {
            // Default namespace declarations are kept unless a caller uses the three-argument
            // overload.
            return Serialize(dataGraph, types, false);
        }

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="dataGraph">Data Graph to serialize</param>
        /// <param name="types">Data types array</param>
        /// <param name="suppressDefaultNamespaces">Omit the default namespace declarations</param>
        /// <returns>xml</returns>
        public static string Serialize(Object dataGraph, Type[] types, bool suppressDefaultNamespaces) {

            // Ensure we are not passing a Null dataGraph
            if (dataGraph == null) {
                throw new ArgumentNullException("dataGraph");
            }

            // Declare a writer
            StringWriter stringWriter = null;
            // The builder is held apart from the writer so its text can still be read after the
            // writer is closed.
            StringBuilder builder = new StringBuilder();

            try {
                XmlSerializer xmlSerializer;
                if (types == null) {
                    xmlSerializer = new XmlSerializer(dataGraph.GetType());
                }
                else {
                    xmlSerializer = GetSerializer(dataGraph.GetType(), types);
                }
                // Create an writer
                stringWriter = new StringWriter(builder, System.Globalization.CultureInfo.CurrentUICulture);

                // Serialize the dataGraph
                if (suppressDefaultNamespaces) {
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace, and passing only that
                    // mapping, stops XmlSerializer from adding its xmlns:xsi and xmlns:xsd
                    // declarations to the root element.
                    ns.Add(string.Empty, string.Empty);
                    xmlSerializer.Serialize(stringWriter, dataGraph, ns);
                }
                else {
                    xmlSerializer.Serialize(stringWriter, dataGraph);
                }

            }
            finally {
                // Close the Writer
                if (stringWriter !=null) {
                    stringWriter.Close();
                }
            }

            // There is no catch block, so any failure here propagates without console output,
            // unlike in the file overloads.
            return builder.ToString();
        }

        /// <summary>
        /// DeserializeString
        /// </summary>
        /// <param name="message">XML text</param>
        /// <param name="type">Object type</param>
        /// <returns>object</returns>
        public static Object DeserializeString(string message, Type type) {
            return DeserializeString(message, type, null);
        }

        /// <summary>
        /// DeserializeString
        /// </summary>
        /// <param name="message">XML text</param>
        /// <param name="type">Object type</param>
        /// <param name="types">Data types array</param>
        /// <returns>object</returns>
        public static Object DeserializeString(string message, Type type, Type[] types) {

            Object dataGraph = null;

            // Create a StringReader to read the string passed
            StringReader stringReader =null;

            try {

                // Create an reader from message
                stringReader = new StringReader(message);

                XmlSerializer xmlSerializer;
                if (types == null) {
                    xmlSerializer = new XmlSerializer(type);
                }
                else {
                    xmlSerializer = GetSerializer(type, types);
                }
                // Deserialize the reader into the dataGraph
                dataGraph = xmlSerializer.Deserialize(stringReader);

            }
            finally {

                // Close the reader
                if (stringReader !=null) {
                    stringReader.Close();
                
                }
            }

            return dataGraph;
            
        }

    }


}
