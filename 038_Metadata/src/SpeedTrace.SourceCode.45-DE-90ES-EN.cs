namespace Metadata
{
    /// <summary>
    /// Assembly identity: name, culture, key flags and public key token, plus a comparison against
    /// another identity.
    /// </summary>
    public interface IAssemblyIdentity
    {
        string Name
        {
            get;
        }

        bool IsRetargetable
        {
            get;
        }

        bool IsStrongNamed
        {
            get;
        }

        bool IsFullPublicKey
        {
            get;
        }

        string Culture
        {
            get;
        }

        byte[] GetPublicKeyToken();

        bool Matches(IAssemblyIdentity other);
    }
}
