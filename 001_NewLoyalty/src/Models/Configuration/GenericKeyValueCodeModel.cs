/*
 * Data holder pairing a title (titolo) with a description (descrizione).
 */
using Newtonsoft.Json;
namespace NewLoyalty.Models.Configuration
{
  public class GenericKeyValueCodeModel
  {
    public string titolo {get; set;}
    public string descrizione {get; set;}
  }
}
