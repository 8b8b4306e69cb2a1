using System.ComponentModel.DataAnnotations;
using it.aldalia.Framework.Commons.Validation;
using Xunit;

namespace Armonia.Tests.FrameworkCommons;

public class EntityValidationTests
{
    public class Booking : IValidatableObject
    {
        [Required] public string Name { get; set; }
        [Range(1, 10)] public int Seats { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext context)
        {
            if (To < From)
                yield return new ValidationResult("To before From");
        }
    }

    [Fact]
    public void OnlineValidateChecksTheValueAgainstThePropertyRules()
    {
        EntityValidationHelper.OnlineValidate<Booking>("Seats", 5);

        var ex = Assert.Throws<ArgumentException>(() => EntityValidationHelper.OnlineValidate<Booking>("Seats", 0));
        Assert.Contains("Seats", ex.Message);
    }

    [Fact]
    public void PostChecksTheObjectRulesAndFullPostAddsThePropertyRules()
    {
        var booking = new Booking { Seats = 3, From = DateTime.Today, To = DateTime.Today.AddDays(-1) };

        Assert.Single(EntityValidationHelper.TryPostValidate(booking));
        var full = EntityValidationHelper.TryFullPostValidate(booking);
        Assert.False(full.IsValid);
        Assert.Equal(2, full.Count());
        Assert.Contains("To before From", Assert.Throws<ArgumentException>(() => EntityValidationHelper.PostValidate(booking)).Message);

        booking.Name = "stage";
        booking.To = booking.From;
        EntityValidationHelper.FullPostValidate(booking);
    }
}
