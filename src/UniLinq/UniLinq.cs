// Namespace of a LINQ library, missing from the first commit: TicketViewCellInfo opens it (using UniLinq) and takes
// nothing from it (its Select is UniRx's).
namespace UniLinq
{
}
