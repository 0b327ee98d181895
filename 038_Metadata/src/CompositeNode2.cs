/*
 * Combines several child nodes into one and forwards evaluation, initialization and configuration
 * to each child in array order. Evaluation lets the first Deny decide at once. Otherwise it
 * returns Allow if any child allowed, else NotApplicable. The constructor rejects a null array or
 * any null element, so the loops can call each child without checks.
 */
namespace Metadata;

public sealed class CompositeNode2 : Node
{
    private Node[] children;

    public CompositeNode2(params Node[] children)
    {
        if (children == null)
        {
            throw new System.ArgumentNullException(Messages.GetCode(181166));
        }
        // The caller's array reference is kept as is, so later changes to that array show up here.
        this.children = children;
        Node[] array = children;
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == null)
            {
                throw new System.ArgumentException(Messages.GetCode(181187));
            }
        }
    }

    public AccessResult Evaluate(PermissionNode permission)
    {
        bool anyAllowed = false;
        Node[] array = children;
        for (int i = 0; i < array.Length; i++)
        {
            Node node = array[i];
            AccessResult result = node.Evaluate(permission);
            // Returning here skips the remaining children, so later children are not evaluated
            // after a Deny.
            if (result == AccessResult.Deny)
            {
                return result;
            }
            if (result == AccessResult.Allow)
            {
                anyAllowed = true;
            }
        }
        // For example, NotApplicable, Allow, NotApplicable gives Allow, while an empty array gives
        // NotApplicable.
        return anyAllowed ? AccessResult.Allow : AccessResult.NotApplicable;
    }
    public void Initialize(PermissionNode permission, ServiceBase service)
    {
        Node[] array = children;
        for (int i = 0; i < array.Length; i++)
        {
            Node node = array[i];
            node.Initialize(permission, service);
        }
    }
    public void Configure(Target target, ServiceBase service, Options options, Context2 context)
    {
        Node[] array = children;
        for (int i = 0; i < array.Length; i++)
        {
            Node node = array[i];
            node.Configure(target, service, options, context);
        }
    }
}
