/*
 * Exposes a loaded or newly created assembly as a handle that wraps a single main AssemblyReader
 * and gets its name from an owning Binding. The readers, custom attributes and resources lists are
 * each loaded on first access and cached in fields. Later reads of each list return the cached
 * field. The static Create and Read factories build an AssemblyReader and return the assembly it
 * holds. Write hands the work back to that same reader.
 */
using System;
using System.IO;

#pragma warning disable 1591
namespace Metadata {

public sealed class AssemblyHandle : INamedElement, IOwnedElement, IScoped {

	/// <summary>
	/// Supplies Name; Create sets it after the reader has built the assembly.
	/// </summary>
	Binding owner;
    /// <summary>
    /// Main reader through which all lazy loads and writes go; the internal constructor leaves it
    /// unset, so it must be assigned before any member here is used.
    /// </summary>
    internal AssemblyReader reader;

    /// <summary>
    /// Null until the matching property first loads it; after that the property returns the cached
    /// list.
    /// </summary>
    ItemList<AssemblyReader> readers;
    ItemList<CustomAttribute> customAttributes;
    ItemList<Resource> resources;

    internal AssemblyHandle ()
    {
    }

    public Binding Owner {
        get { return owner; }
        set { owner = value; }
    }

    public string Name {
        get { return owner != null ? owner.Name : string.Empty; }
    }

    public KeyComparer Scope {
        // Each get returns a new comparer for the assembly token type with value 1, and the setter
        // discards its value, so the scope cannot be changed.
        get { return new KeyComparer (MetadataTokenType.Assembly, 1); }
        set { return; } // ignored
    }

	public ItemList<AssemblyReader> Readers {
		get {
	        if (readers != null)
	            return readers;

	        // A loaded reader fills the field through the ReadReaders callback; otherwise a
	        // one-item list holding only the main reader is cached.
	        if (reader.IsLoaded)
	            return reader.Read (ref readers,
	                this, (h, c) => c.ReadReaders ());

	        return readers = new ItemList<AssemblyReader> (1) {
	            reader
	        };
		}
	}

    public AssemblyReader MainReader {
        get { return reader; }
    }

    public TypeDefinition Kind {
        get { return reader.Kind; }
        set { reader.Kind = value; }
    }

    public bool HasCustomAttributes {
        get {
            // Once the list exists its count answers the question; before that BitFields answers
            // from the reader, and this getter does not build the list.
            if (customAttributes != null)
                return customAttributes.Count > 0;

            return BitFields.HasCustomAttributes (this, reader);
        }
    }

	public ItemList<CustomAttribute> CustomAttributes {
		get {
	        var attributes = customAttributes;
	        if (attributes != null)
	            return attributes;

	        // BitFields stores the loaded list into the field through the ref argument, so later
	        // calls take the cached path.
	        return BitFields.GetCustomAttributes (this, ref customAttributes, reader);
		}
	}

    public bool HasResources {
        get {
            if (resources != null)
                return resources.Count > 0;

            return BitFields.HasResources (this, reader);
        }
    }

	public ItemList<Resource> Resources {
		get {
	        var module = resources;
	        if (module != null)
	            return module;

	        return BitFields.GetResources (this, ref resources, reader);
		}
	}

    public static AssemblyHandle Create (Binding binding, string name, NodeState state)
    {
        // Wraps the state in fresh ReadOptions so both overloads share one validation path.
        return Create (binding, name, new ReadOptions { State = state });
    }

	public static AssemblyHandle Create (Binding binding, string name, ReadOptions options)
    {
        if (binding == null)
            throw new ArgumentNullException (Messages.Get (308));
        if (name == null)
            throw new ArgumentNullException (Messages.Get (333));

        // Fragment state is rejected after the general option checks.
        BitFields.CheckParameters (options);
        if (options.State == NodeState.Fragment)
            throw new ArgumentException (Messages.Get (354));

		var assembly = AssemblyReader.Create (name, 
		                                                        options).Assembly;

        // Set after creation so Name resolves to the binding's name.
        assembly.Owner = binding;

        return assembly;
    }

    public static AssemblyHandle Read (string fileName)
    {
        return Read (AssemblyReader.Read (fileName));
    }

    public static AssemblyHandle Read (string fileName, NodeOptions options)
    {
        return Read (AssemblyReader.Read (fileName, options));
    }

    public static AssemblyHandle Read (Stream stream)
    {
        return Read (AssemblyReader.Read (stream));
    }

    public static AssemblyHandle Read (Stream stream, NodeOptions options)
    {
        return Read (AssemblyReader.Read (stream, options));
    }

    static AssemblyHandle Read (AssemblyReader source)
    {
    	// Shared by every public Read overload; a reader that yields no assembly causes an
    	// ArgumentException with no message.
    	var assembly = source.Assembly;
        if (assembly == null)
            throw new System.ArgumentException ();

        return assembly;
    }

    public void Write (string fileName)
    {
        Write (fileName, new WriterParameters ());
    }

    public void Write (Stream stream)
    {
        Write (stream, new WriterParameters ());
    }

    public void Write (string fileName, WriterParameters parameters)
    {
    	// Writing is delegated to the main reader.
    	reader.Write (fileName, parameters);
    }

    public void Write (Stream stream, WriterParameters parameters)
    {
    	reader.Write (stream, parameters);
    }

    public override string ToString ()
    {
        // Empty when no owner is set.
        return Name;
    }
}
}
#pragma warning restore 1591
