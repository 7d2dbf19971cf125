/*
 * Data holder tying an idrubrique to either an idcptecpta or a second idrubrique, with integer
 * debit, credit and coefmulti.
 */
namespace Locations_api.Models.Finances;

public class ParamRubriqEtatCpta {
    public Int32 idparamrubriqetatcpta { get; set; }
    public Int32 idrubrique { get; set; }
    /// <summary>
    /// idcptecpta and idrubrique2 are nullable; the other fields are plain integers.
    /// </summary>
    public Int32? idcptecpta { get; set; }
    public Int32? idrubrique2 { get; set; }
    public Int32 debit { get; set; }
    public Int32 credit { get; set; }
    public Int32 coefmulti { get; set; }
}
