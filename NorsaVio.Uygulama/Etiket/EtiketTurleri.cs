/*
 * The label and document designers' drag kinds and the keys they act on. The program's window maps
 * its keyboard keys onto EtiketTusu and passes Ctrl and Shift beside it.
 */
namespace NorsaVio.Uygulama.Etiket;

/// <summary>Tasarım yüzeyinde başlatılan sürüklemenin türü.</summary>
public enum EtiketSurukleme
{
    /// <summary>Eleman yer değiştirir; kılavuzlara yapışır.</summary>
    Tasi,
    /// <summary>Eleman tutulan tutamaçtan boyutlanır.</summary>
    Boyutla,
}

/// <summary>Tasarımcının tepki verdiği tuşlar.</summary>
public enum EtiketTusu
{
    Yok,
    Sil,
    Vazgec,
    Sola,
    Saga,
    Yukari,
    Asagi,
    /// <summary>Ctrl ile: son değişikliği geri alır.</summary>
    GeriAl,
    /// <summary>Ctrl ile: geri alınanı yineler.</summary>
    Yinele,
    /// <summary>Ctrl ile: seçili elemanı çoğaltır.</summary>
    Cogalt,
}
