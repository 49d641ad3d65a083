-- One row per invoice line, as the invoice sent to the tax system reads it.
CREATE VIEW moadian AS
SELECT h.factorcode, h.salescode + h.bsalescode AS inno, h.fdate, h.ftime,
       CASE WHEN h.bsalescode > 0 THEN 4 ELSE 1 END AS ins,
       c.customertype AS tob, c.codemeli AS tinb,
       g.sstid, g.goodsname AS sstt, d.amount AS am, d.fee, d.discount AS dis, g.vra
FROM hfactor h
INNER JOIN customer c ON h.customercode = c.customercode
INNER JOIN dfactor d ON h.factorcode = d.factorcode
INNER JOIN goods g ON d.goodscode = g.goodscode;
