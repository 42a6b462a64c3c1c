using System.Collections.Generic;

/// <summary>
/// The rows of one info document, in file order.
/// </summary>
public class InfoDoc : List<InfoDocRow> {
}
