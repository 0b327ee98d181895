using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
namespace Metadata
{
 public partial class ItemListing: ListingBase
 {
  /// <summary>
  /// Both sequences are lazy iterators, so the factories run only as a caller enumerates, and the
  /// host's groups are read at that moment rather than when the method is called.
  /// </summary>
  public IEnumerable < ListingItem >GetMemberItems()
  {
   foreach (var element in Host.RootGroup.Members)
   {
    // The cast to Context2 is checked, so a member of any other type throws InvalidCastException
    // in the middle of enumeration, after earlier items were already yielded.
    yield return
     TypeFactory.CreateQualifiedType((Context2)element,element.Name
     );
   }
   // Members always come before subgroups, and only the root's direct children are listed.
   foreach (var group in Host.RootGroup.Groups)
   {
    yield return TypeFactory.CreateSimpleType(group.Name);
   }
  }
  /// <summary>
  /// The order of these fourteen entries is the order the caller receives.
  /// </summary>
  public IEnumerable < ListingItem >GetTypeReferenceItems()
  {
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76411), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76353), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76903), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76892), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76912), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76925), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76129), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(10688), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76936), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76949), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(209384), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(209407), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76860), null, null);
   yield return TypeFactory.CreateTypeReference(Messages.GetString(76873), null, null);
  }
 }
}
