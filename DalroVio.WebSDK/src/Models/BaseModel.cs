/*
 * Base model holding a creation timestamp and a Status value.
 */
using DalroVio.WebSDK.Enums;

namespace DalroVio.WebSDK.Models;

public class BaseModel
{
    public DateTime Creation { get; set; }

    public Status Status { get; set; }
}
