/*
 * Data shapes for a geocoded location: a root with a plus code and a list of results, each result
 * holding a formatted address and a place id.
 */
using System.Collections.Generic;

namespace LorreNor.Model
{
    class GoogleGeoAdress
    {
        public PlusCode plus_code { get; set; }

        public List<GoogleGeoAddressResult> results { get; set; }
    }

    class PlusCode
    {
        public string compound_code { get; set; }
        public string global_code { get; set; }
    }


    class GoogleGeoAddressResult
    {
        public string formatted_address { get; set; }
        public string place_id { get; set; }
    }
}
